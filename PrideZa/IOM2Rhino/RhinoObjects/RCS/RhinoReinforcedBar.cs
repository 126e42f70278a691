using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.CrossSection;
using PrideZa.IOM2Rhino.OpenModelRS;
using VeltaLio.GHGoo;

namespace PrideZa.IOM2Rhino.RhinoObjects.RCS
{
    /// <summary>
    /// Represents a geometric object of a reinforced bar in cross-section.
    /// </summary>
    public class RhinoReinforcedBar : OpenObject<ReinforcedBar>, IGH_Goo
    {
        /// <summary>
        /// Held in SI so the stored value stays unit-independent; the Location property converts on
        /// every get and set, so read and write this field only when copying from another instance
        /// that uses the same convention.
        /// </summary>
        private Rhino.Geometry.Point3d _location;

        /// <summary>
        /// Gets or sets the material of the reinforced bar.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Material of the bar")]
        public RhinoMaterial Material { get; set; }

        /// <summary>
        /// Gets or sets the diameter of the bar.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Bar diameter")]
        public double Diameter
        {
            // Reports 0 when no wrapped object exists, so a zero diameter can mean either "unset"
            // or a real zero.
            get { return _iomObject?.Diameter ?? 0; }
            set
            {
                // The setter creates the wrapped object when it is missing, so setting a value
                // never fails on a null _iomObject.
                if (_iomObject == null)
                {
                    _iomObject = new ReinforcedBar();
                }
                _iomObject!.Diameter = value;
            }
        }

        /// <summary>
        /// Gets the location of the reinforced bar in the cross-section plane
        /// (coordinates in Rhino units).
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Bar location in cross-section (Rhino units)")]
        public Rhino.Geometry.Point3d Location
        {
            // Returns the location in Rhino user units (for users)
            get { return IOM2Rhino.RhinoUnitHelper.Instance.ConvertFromSI(_location); }
            // Stores it in SI units internally (for IOM compatibility)
            set { _location = IOM2Rhino.RhinoUnitHelper.Instance.ConvertToSI(value); }
        }

        /// <summary>
        /// Gets the outline (circle) of the reinforced bar.
        /// </summary>
        /// <remarks>For visualization; the radius is converted from SI like the location.</remarks>
        public Rhino.Geometry.Circle Outline => new Rhino.Geometry.Circle(Location, Diameter / 2f * Rhino.RhinoMath.UnitScale(Rhino.UnitSystem.Meters, Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem));

        /// <summary>
        /// Default constructor
        /// </summary>
        public RhinoReinforcedBar() : base()
        {
            _iomObject = new ReinforcedBar();
        }

        /// <summary>
        /// Initializes a new instance of <see cref="RhinoReinforcedBar"/>.
        /// </summary>
        /// <param name="location">Center point of the bar.</param>
        /// <param name="diameter">Bar diameter.</param>
        /// <param name="material">Material of the bar.</param>
        public RhinoReinforcedBar(
            Rhino.Geometry.Point3d location,
            double diameter,
            RhinoMaterial material) : base()
        {
            _iomObject = new ReinforcedBar();
            // Location goes through the unit conversion, so the point given here is read as
            // document units and stored in SI.
            Location = location;
            Material = material;
            Diameter = diameter;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public RhinoReinforcedBar(RhinoReinforcedBar? other) : base()
        {
            if (other is null)
            {
                _iomObject = new ReinforcedBar();
                return;
            }
            // Only the diameter and the wrapped material are copied into the new ReinforcedBar;
            // the location is copied as the raw SI field so it is not converted a second time.
            _iomObject = new ReinforcedBar();
            //variables
            _iomObject!.Diameter = other._iomObject?.Diameter ?? 0;
            _iomObject!.Material = other._iomObject?.Material;
            // The field is copied directly rather than through Location, because going through the
            // property would convert from SI and back again.
            _location = other._location;
            Material = other.Material;
        }

        #region Grasshopper interfaces

        /// <summary>
        /// Returns true, when geometry definition is valid
        /// </summary>
        public bool IsValid => true;

        /// <summary>
        /// Gets the identification name for this type.
        /// </summary>
        public string TypeName => "PrideZaLongitudinalBar";

        /// <summary>
        /// Gets the formal class name for this type.
        /// </summary>
        public string TypeDescription => "IDEALongitudinalBar";

        string IGH_Goo.IsValidWhyNot => IsValid ? string.Empty : "Invalid Reinforced Bar";

        /// <inheritdoc/>
        public IGH_Goo Duplicate()
        {
            return new RhinoReinforcedBar(this);
        }


        /// <summary>
        /// The list below represents valid source data you can transform into IDEALongitudinalBar
        /// </summary>
        /// <param name="source">Geometry to cast from</param>
        /// <returns></returns>
        public bool CastFrom(object? source)
        {
            if (source == null) { return false; }

            if (source is RhinoReinforcedBar b)
            {
                // The SI field is copied directly so no unit round trip happens; Material and
                // Diameter are copied by reference or value from the source.
                _location = b._location;
                Material = b.Material;
                Diameter = b.Diameter;
                return true;
            }

            if (source is IGH_Goo g)
            {
                // A goo that wraps a bar is unwrapped and cast again, so the RhinoReinforcedBar
                // branch above does the actual copying.
                if (g is GH_Goo<RhinoReinforcedBar> c && c.Value != null)
                {
                    return CastFrom(c.Value);
                }
                else if (g.ScriptVariable() is RhinoReinforcedBar r)
                {
                    return CastFrom(r);
                }
            }
            return false;
        }

        /// <summary>
        /// The list below represents valid types you can transform IDEALongitudinalBar into
        /// </summary>
        /// <typeparam name="Q"></typeparam>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool CastTo<Q>(out Q target)
        {
            object? value = null;
            // The order matters: the wrapper type is tried first, then the wrapped ReinforcedBar,
            // and an object target falls back to the wrapper itself.
            if (typeof(Q).IsAssignableFrom(typeof(RhinoReinforcedBar)))
            {
                value = this;
            }
            else if (typeof(Q).IsAssignableFrom(typeof(ReinforcedBar)))
            {
                value = _iomObject;
            }
            else if (typeof(Q).IsAssignableFrom(typeof(object)))
            {
                value = this;
            }

            if (value != null)
            {
                target = (Q)value;
                return true;
            }

            target = default;
            return false;
        }


        /// <summary>
        /// Returns the instance contained in this wrapper, so it can be used in scripts
        /// </summary>
        public object ScriptVariable()
        {
            // Scripts get the wrapped ReinforcedBar instead of this wrapper, whenever one exists.
            return _iomObject ?? (object)this;
        }

        public IGH_GooProxy? EmitProxy()
        {
            return null;
        }

        /// <summary>
        /// Returns a string representation of the reinforced bar
        /// </summary>
        public override string ToString()
        {
            // Location is shown in document units because the getter converts from SI.
            return $"ReinforcedBar (Dia={Diameter:F3}, Loc=({Location.X:F3},{Location.Y:F3}))";
        }


        #endregion

        #region Grasshopper serialization

        /// <inheritdoc/>
        public bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            // Nothing is written, yet success is reported; Read returns false, so the bar does not
            // survive a save and reload of a Grasshopper document.
            return true;
        }

        /// <inheritdoc/>
        public bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }

        #endregion
    }
}
