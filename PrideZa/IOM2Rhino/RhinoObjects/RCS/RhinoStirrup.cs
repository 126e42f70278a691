using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.CrossSection;
using PrideZa.IOM2Rhino.OpenModelRS;
using VeltaLio.GHGoo;
using System;
using System.Collections.Generic;

namespace PrideZa.IOM2Rhino.RhinoObjects.RCS
{
    /// <summary>
    /// Represents a stirrup in cross-section.
    /// </summary>
    public class RhinoStirrup : OpenObject<Stirrup>, IGH_Goo
    {
        /// <summary>
        /// Held in SI; it stays null until an outline is assigned, so reading Outline, Outlines or
        /// the stirrup surfaces before that depends on how the unit helper handles null.
        /// </summary>
        private Rhino.Geometry.PolyCurve _outline;

        /// <summary>
        /// Gets or sets the material of the stirrup.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Material of stirrup")]
        public RhinoMaterial Material { get; set; }

        /// <summary>
        /// Gets or sets the anchorage length.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Anchorage length")]
        public double AnchorageLength
        {
            // AnchorageLenght is the member name in the open model, so it has to stay spelled this
            // way.
            get { return _iomObject?.AnchorageLenght ?? 0; }
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new Stirrup();
                }
                _iomObject!.AnchorageLenght = value;
            }
        }

        /// <summary>
        /// Gets or sets the diameter of the stirrup.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Diameter")]
        public double Diameter
        {
            get { return _iomObject?.Diameter ?? 0; }
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new Stirrup();
                }
                _iomObject!.Diameter = value;
            }
        }

        /// <summary>
        /// Gets or sets the diameter of the mandrel.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Mandrel diameter")]
        public double DiameterOfMandrel
        {
            get { return _iomObject?.DiameterOfMandrel ?? 0; }
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new Stirrup();
                }
                _iomObject!.DiameterOfMandrel = value;
            }
        }

        /// <summary>
        /// Gets or sets the distance (longitudinal spacing) between stirrups.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Spacing / distance")]
        public double Distance
        {
            get { return _iomObject?.Distance ?? 0; }
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new Stirrup();
                }
                _iomObject!.Distance = value;
            }
        }

        /// <summary>
        /// Gets or sets whether the stirrup is closed.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Is closed stirrup")]
        public bool IsClosed
        {
            get { return _iomObject?.IsClosed ?? false; }
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new Stirrup();
                }
                _iomObject!.IsClosed = value;
            }
        }

        /// <summary>
        /// Gets or sets whether shear check is enabled.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Shear check enabled")]
        public bool ShearCheck
        {
            get { return _iomObject?.ShearCheck ?? false; }
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new Stirrup();
                }
                _iomObject!.ShearCheck = value;
            }
        }

        /// <summary>
        /// Gets or sets whether torsion check is enabled.
        /// </summary>
        [VeltaLio.GHGoo.GHProperty(true, "Torsion check enabled")]
        public bool TorsionCheck
        {
            get { return _iomObject?.TorsionCheck ?? false; }
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new Stirrup();
                }
                _iomObject!.TorsionCheck = value;
            }
        }

        /// <summary>
        /// Gets or sets the geometric outline of the stirrup.
        /// Actual cross-section of the bars is derived from diameter and offset.
        /// </summary>
        /// <remarks>
        /// Both the getter and setter perform automatic unit conversion between
        /// Rhino user units and SI (meters) used internally by IOM.
        /// </remarks>
        public Rhino.Geometry.PolyCurve Outline
        {
            get
            {
                // Convert SI → Rhino user units before returning.
                var crv = IOM2Rhino.RhinoUnitHelper.Instance.ConvertFromSI(_outline);
                // SimplifyEnd changes the curve in place and returns a bool that is ignored here;
                // the tolerances are 0.001 for distance and 0.001 for angle.
                crv.SimplifyEnd(Rhino.Geometry.CurveEnd.Both, Rhino.Geometry.CurveSimplifyOptions.All, 0.001, 0.001);
                return crv;
            }
            set
            {
                // Convert Rhino user units → SI before storing.
                _outline = value is null ? null! : IOM2Rhino.RhinoUnitHelper.Instance.ConvertToSI(value);
            }
        }

        /// <summary>
        /// Gets the two offset outlines of the stirrup (left and right side).
        /// </summary>
        /// <remarks>
        /// Each outline is constructed by offsetting the base <see cref="Outline"/>
        /// by half the stirrup diameter, converted from SI like the outline, in the XY-plane of the
        /// world coordinate system.
        /// </remarks>
        public List<Rhino.Geometry.Curve> Outlines =>
            [
                Outline.Offset(Rhino.Geometry.Plane.WorldXY,  (Diameter) / 2f * Rhino.RhinoMath.UnitScale(Rhino.UnitSystem.Meters, Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem), 0.001, Rhino.Geometry.CurveOffsetCornerStyle.Round)[0],
                Outline.Offset(Rhino.Geometry.Plane.WorldXY, -(Diameter) / 2f * Rhino.RhinoMath.UnitScale(Rhino.UnitSystem.Meters, Rhino.RhinoDoc.ActiveDoc.ModelUnitSystem), 0.001, Rhino.Geometry.CurveOffsetCornerStyle.Round)[0]  // On opposite side
            ];

        /// <summary>
        /// default constructor
        /// </summary>
        public RhinoStirrup()
        {
            _iomObject = new Stirrup();
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public RhinoStirrup(
            Rhino.Geometry.PolyCurve outline,
            double diameter,
            RhinoMaterial material,
            double anchorageLength,
            double longDistance,
            double diameterOfMandrel,
            bool isClosed,
            bool shearCheck = true,
            bool torsionCheck = true)
        {
            _iomObject = new Stirrup();
            // Outline must be set before the fallback below; the diameter is used there as given,
            // with no unit conversion.
            Outline = outline;
            Diameter = diameter;
            Material = material;

            // Automatic fallback: anchorage length = 10×diameter, at least 0.07
            AnchorageLength = (anchorageLength > 0) ? anchorageLength : ((diameter*10) > 0.07 ? (diameter*10) : 0.07);
            IsClosed = isClosed;
            Distance = longDistance;
            DiameterOfMandrel = diameterOfMandrel;
            ShearCheck = shearCheck;
            TorsionCheck = torsionCheck;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        public RhinoStirrup(RhinoStirrup? other)
        {
            if (other is null)
            {
                _iomObject = new Stirrup();
                return;
            }

            _iomObject = new Stirrup
            {
                // variables
                AnchorageLenght = other._iomObject?.AnchorageLenght ?? 0,
                Diameter = other._iomObject?.Diameter ?? 0,
                DiameterOfMandrel = other._iomObject?.DiameterOfMandrel ?? 0,
                Distance = other._iomObject?.Distance ?? 0,
                IsClosed = other._iomObject?.IsClosed ?? false,
                ShearCheck = other._iomObject?.ShearCheck ?? false,
                TorsionCheck = other._iomObject?.TorsionCheck ?? false,
                Material = other._iomObject?.Material
            };
            // Shares the same SI PolyCurve instance with the source rather than duplicating it,
            // and skips conversion so units are not applied twice.
            _outline = other._outline;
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
        public string TypeName => "PrideZaStirrupBar";

        /// <summary>
        /// Gets the formal class name for this type.
        /// </summary>
        public string TypeDescription => "IDEAStirrupBar";

        string IGH_Goo.IsValidWhyNot => IsValid ? string.Empty : "Invalid Stirrup";

        /// <inheritdoc/>
        public IGH_Goo Duplicate()
        {
            return new RhinoStirrup(this);
        }


        /// <summary>
        /// The list below represents valid source data you can transform into IDEAStirrupBar
        /// </summary>
        /// <param name="source">Geometry to cast from</param>
        /// <returns></returns>
        public bool CastFrom(object? source)
        {
            if (source == null) { return false; }

            if (source is RhinoStirrup r)
            {
                _outline = r._outline;
                Material = r.Material;
                AnchorageLength = r.AnchorageLength;
                Diameter = r.Diameter;
                DiameterOfMandrel = r.DiameterOfMandrel;
                Distance = r.Distance;
                IsClosed = r.IsClosed;
                ShearCheck = r.ShearCheck;
                TorsionCheck = r.TorsionCheck;
                return true;
            }

            if (source is IGH_Goo g)
            {
                if (g is GH_Goo<RhinoStirrup> c && c.Value != null)
                {
                    return CastFrom(c.Value);
                }
                else if (g.ScriptVariable() is RhinoStirrup script)
                {
                    return CastFrom(script);
                }
            }
            return false;
        }

        /// <summary>
        /// The list below represents valid types you can transform IDEAStirrupBar into
        /// </summary>
        /// <typeparam name="Q"></typeparam>
        /// <param name="target"></param>
        /// <returns></returns>
        public bool CastTo<Q>(out Q target)
        {
            object? value = null;
            if (typeof(Q).IsAssignableFrom(typeof(RhinoStirrup)))
            {
                value = this;
            }
            else if (typeof(Q).IsAssignableFrom(typeof(Stirrup)))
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
            return _iomObject ?? (object)this;
        }

        public IGH_GooProxy? EmitProxy()
        {
            return null;
        }
#endregion

#region Grasshopper serialization

        /// <inheritdoc/>
        public bool Write(GH_IO.Serialization.GH_IWriter writer)
        {
            return true;
        }

        /// <inheritdoc/>
        public bool Read(GH_IO.Serialization.GH_IReader reader)
        {
            return false;
        }

#endregion

        /// <summary>
        /// Returns a concise string representation of the stirrup.
        /// </summary>
        public override string ToString()
        {
            return $"Stirrup (Dia={Diameter:F3})";
        }
    }
}
