using IdeaRS.OpenModel;
using IdeaRS.OpenModel.CrossSection;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using VeltaLio.GHGoo;
using PrideZa.IOM2Rhino.OpenModelRS;
using GH_IO;
using GH_IO.Serialization;
using System;

namespace PrideZa.IOM2Rhino.RhinoObjects.RCS
{
    /// <summary>
    /// Grasshopper wrapper for IDEA OpenModel TendonBar.
    /// </summary>
    public class RhinoTendonBar : OpenObject<TendonBar>, IGH_Goo, GH_ISerializable
    {

        /// <summary>
        /// Location (centerline location) - stored in SI units (meters)
        /// </summary>
        private Point3d _location;

        #region GH_Wrapper_Properities

        /// <summary>
        /// Material reference for tendon bars
        /// </summary>
        [GHProperty(true, "Material of tendon bar")]
        public RhinoMaterial Material { get; set; }

        /// <summary>
        /// Reference to the associated TendonDuct
        /// </summary>
        [GHProperty(true, "Associated tendon duct (optional)")]
        public RhinoTendonDuct TendonDuct { get; set; }

        /// <summary>
        /// Unique identifier for the tendon bar
        /// </summary>
        [GHProperty(true, "Id")]
        public int Id
        {
            // Reads fall back to 0 when no TendonBar is wrapped, so a missing object and an Id of
            // 0 look the same to callers.
            get => _iomObject?.Id ?? 0;
            set
            {
                // Every setter creates the TendonBar on first write, so a property can be set
                // before any constructor has filled _iomObject.
                if (_iomObject == null)
                {
                    _iomObject = new TendonBar();
                }
                _iomObject.Id = value;
            }
        }

        /// <summary>
        /// Type of tendon bar - string or bonded
        /// </summary>
        [GHProperty(true, "Tendon type")]
        public TendonBarType TendonType
        {
            get => _iomObject?.TendonType ?? default(TendonBarType);
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new TendonBar();
                }
                _iomObject.TendonType = value;
            }
        }

        /// <summary>
        /// Order of prestressing
        /// </summary>
        [GHProperty(true, "Prestressing order")]
        public int PrestressingOrder
        {
            get => _iomObject?.PrestressingOrder ?? 0;
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new TendonBar();
                }
                _iomObject.PrestressingOrder = value;
            }
        }

        /// <summary>
        /// Number of strands in tendon
        /// </summary>
        [GHProperty(true, "Number of strands")]
        public int NumStrandsInTendon
        {
            get => _iomObject?.NumStrandsInTendon ?? 0;
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new TendonBar();
                }
                _iomObject.NumStrandsInTendon = value;
            }
        }

        /// <summary>
        /// Type of prestressing steel (strand, bar, or wire)
        /// </summary>
        [GHProperty(true, "Prestress reinforcement type")]
        public FatigueTypeOfPrestressingSteel PrestressReinforcementType
        {
            // The fallback here is SteelStrand rather than the enum default, so an empty wrapper
            // reports strand steel.
            get => _iomObject?.PrestressReinforcementType ?? FatigueTypeOfPrestressingSteel.SteelStrand;
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new TendonBar();
                }
                _iomObject.PrestressReinforcementType = value;
            }
        }

        /// <summary>
        /// Construction phase (0 - no phases defined yet)
        /// </summary>
        [GHProperty(true, "Phase")]
        public int Phase
        {
            get => _iomObject?.Phase ?? 0;
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new TendonBar();
                }
                _iomObject.Phase = value;
            }
        }

        /// <summary>
        /// Location (centerline location) - in Rhino units (input/output conversion)
        /// </summary>
        [GHProperty(true, "Location (Rhino units)")]
        public Point3d Location
        {
            // _location is kept in SI metres and converted on every read and write, so a value
            // read back after a change of Rhino units comes out in the new units.
            get => RhinoUnitHelper.Instance.ConvertFromSI(_location);
            set => _location = RhinoUnitHelper.Instance.ConvertToSI(value);
        }

        #endregion

        public RhinoTendonBar()
        {
            _iomObject = new TendonBar();
        }

        /// <summary>
        /// Constructor with location, id, type and material
        /// </summary>
        /// <param name="location">Location</param>
        /// <param name="id">Tendon bar id</param>
        /// <param name="tendonType">Type of tendon bar - string or bonded</param>
        /// <param name="material">Material</param>
        /// <param name="prestressingOrder">Order of prestressing</param>
        /// <param name="numStrandsInTendon">Number of strands in tendon</param>
        /// <param name="prestressReinforcementType">Type of prestressing steel (strand, bar, or wire)</param>
        /// <param name="phase">Construction phase</param>
        /// <param name="tendonDuct">Associated tendon duct (optional)</param>
        public RhinoTendonBar(Point3d location, int id, TendonBarType tendonType, RhinoMaterial material, int prestressingOrder, int numStrandsInTendon, FatigueTypeOfPrestressingSteel prestressReinforcementType, int phase, RhinoTendonDuct tendonDuct)
        {
            _iomObject = new TendonBar();

            // Location goes through the setter, so the incoming point is taken as Rhino units and
            // stored as metres.
            Location = location;
            Id = id;
            TendonType = tendonType;
            // Only the wrapper reference is set here; the Material on the wrapped TendonBar is
            // left as the new object has it.
            Material = material; // Set via RhinoMaterial wrapper
            PrestressingOrder = prestressingOrder;
            NumStrandsInTendon = numStrandsInTendon;
            PrestressReinforcementType = prestressReinforcementType;
            Phase = phase;
            // The duct is held only on the wrapper and is not written into the TendonBar.
            TendonDuct = tendonDuct;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other">RhinoTendonBar instance to copy</param>
        public RhinoTendonBar(RhinoTendonBar? other)
        {
            // Copy constructor - create new instance
            if (other == null)
            {
                // A null source yields an empty TendonBar, so Duplicate and copying never return
                // an object without a wrapped model.
                _iomObject = new TendonBar();
                return;
            }

            // Copy IOM object
            _iomObject = new TendonBar
            {
                Id = other._iomObject?.Id ?? 0,
                TendonType = other._iomObject?.TendonType ?? default(TendonBarType),
                PrestressingOrder = other._iomObject?.PrestressingOrder ?? 0,
                NumStrandsInTendon = other._iomObject?.NumStrandsInTendon ?? 0,
                PrestressReinforcementType = other._iomObject?.PrestressReinforcementType ?? FatigueTypeOfPrestressingSteel.SteelStrand,
                Phase = other._iomObject?.Phase ?? 0,
                Material = other._iomObject?.Material
            };

            // Copy location field
            _location = other._location;

            // Copy wrapper object reference
            Material = other.Material;

            // Copy TendonDuct wrapper object reference
            TendonDuct = other.TendonDuct;
        }

        /// <summary>
        /// IsValid is constant, so both IsValidWhyNot forms always report success and the failure
        /// texts are never returned.
        /// </summary>
        public bool IsValid => true; // TendonBar is always valid if it exists

        public string TypeName => "PrideZaTendonBar";

        public string TypeDescription => "IDEATendonBar";

        string IGH_Goo.IsValidWhyNot
        {
            get
            {
                if (IsValid) return string.Empty;
                return "Invalid Tendon Bar";
            }
        }

        /// <summary>
        /// The copy gets its own TendonBar, but Material and TendonDuct wrappers are shared by
        /// reference with the source.
        /// </summary>
        public IGH_Goo Duplicate()
        {
            // Duplicate via copy constructor
            return new RhinoTendonBar(this);
        }

        public bool CastFrom(object source)
        {
            if (source == null) return false;
            if (source is RhinoTendonBar rhinoTendonBar)
            {
                // Copy data from rhinoTendonBar
                _location = rhinoTendonBar._location;
                Material = rhinoTendonBar.Material;
                TendonDuct = rhinoTendonBar.TendonDuct;
                Id = rhinoTendonBar.Id;
                TendonType = rhinoTendonBar.TendonType;
                PrestressingOrder = rhinoTendonBar.PrestressingOrder;
                NumStrandsInTendon = rhinoTendonBar.NumStrandsInTendon;
                PrestressReinforcementType = rhinoTendonBar.PrestressReinforcementType;
                Phase = rhinoTendonBar.Phase;
                return true;
            }
            else if (source is IGH_Goo goo)
            {
                if (goo is GH_Goo<RhinoTendonBar> ghGoo && ghGoo.Value != null)
                {
                    // A GH_Goo holding a RhinoTendonBar is unwrapped and handled by the branch
                    // above.
                    return CastFrom(ghGoo.Value);
                }
                else if (goo.ScriptVariable() is RhinoTendonBar script)
                {
                    // The script value is tried only when the goo is not a GH_Goo of this type
                    // with a value.
                    return CastFrom(script);
                }
            }

            return false;
        }

        /// <summary>
        /// Checks run in order: this wrapper, then the wrapped TendonBar, then object; for Q =
        /// object the first check already matches, so the wrapper is returned, not the TendonBar.
        /// </summary>
        public bool CastTo<Q>(out Q target)
        {
            object value = null;
            if (typeof(Q).IsAssignableFrom(typeof(RhinoTendonBar)))
            {
                value = this;
            }
            else if (typeof(Q).IsAssignableFrom(typeof(TendonBar)))
            {
                value = this._iomObject;
            }
            else if (typeof(Q).IsAssignableFrom(typeof(object)))
            {
                value = this;
            }

            if (value != null)
            {
                // The cast cannot fail, since value is only set when Q accepts its type.
                target = (Q)value;
                return true;
            }
            else
            {
                target = default;
                return false;
            }
        }

        /// <summary>
        /// Gets a collective object for scripting.
        /// </summary>
        /// <returns></returns>
        public object ScriptVariable()
        {
            // This method returns the object that is used in scripting.
            // If there is no special scripting object, we should simply return our own instance.
            return (object)this._iomObject ?? this;
        }

        /// <summary>
        /// Returns a copy of Ghost Component that is helping to preview this instance.
        /// </summary>
        /// <returns></returns>
        public IGH_GooProxy EmitProxy()
        {
            return null;
        }

        public bool IsValidWhyNot(out string reason)
        {
            if (IsValid)
            {
                reason = string.Empty;
                return true;
            }
            reason = "Invalid TendonBar";
            return false;
        }

        public bool Write(GH_IWriter writer)
        {
            return true;
        }

        public bool Read(GH_IReader reader)
        {
            return false;
        }

        public override string ToString()
        {
            return $"TendonBar (Id={Id}, Type={TendonType})";
        }
    }
}
