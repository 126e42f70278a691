using IdeaRS.OpenModel;
using IdeaRS.OpenModel.CrossSection;
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using VeltaLio.GHGoo;
using PrideZa.IOM2Rhino.OpenModelRS;
using GH_IO;
using GH_IO.Serialization;

namespace PrideZa.IOM2Rhino.RhinoObjects.RCS
{
    /// <summary>
    /// Grasshopper wrapper for IDEA OpenModel TendonDuct.
    /// </summary>
    public class RhinoTendonDuct : OpenObject<TendonDuct>, IGH_Goo, GH_ISerializable
    {

        /// <summary>
        /// Location (centerline location) - stored in SI units (meters)
        /// </summary>
        private Point3d _location;

        #region GH_Wrapper_Properities

        /// <summary>
        /// Unique identifier for the tendon duct
        /// </summary>
        [GHProperty(true, "Id")]
        public int Id
        {
            // Reads fall back to 0 when no TendonDuct is wrapped.
            get => _iomObject?.Id ?? 0;
            set
            {
                // Each setter creates the TendonDuct on first write, so properties may be set in
                // any order.
                if (_iomObject == null)
                {
                    _iomObject = new TendonDuct();
                }
                _iomObject.Id = value;
            }
        }

        /// <summary>
        /// Material duct type (Metal or Plastic)
        /// </summary>
        [GHProperty(true, "Material duct type")]
        public MaterialDuct MaterialDuct
        {
            get => _iomObject?.MaterialDuct ?? default(MaterialDuct);
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new TendonDuct();
                }
                _iomObject.MaterialDuct = value;
            }
        }

        /// <summary>
        /// Whether this is a debonding tube
        /// </summary>
        [GHProperty(true, "Is debonding tube")]
        public bool IsDebondingTube
        {
            get => _iomObject?.IsDebondingTube ?? false;
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new TendonDuct();
                }
                _iomObject.IsDebondingTube = value;
            }
        }

        /// <summary>
        /// Diameter of the tendon duct in meters
        /// </summary>
        [GHProperty(true, "Diameter")]
        public double Diameter
        {
            // Diameter is passed straight to the TendonDuct with no unit conversion, unlike
            // Location; a caller working in millimetres would store 20 for a 0.02 m duct.
            get => _iomObject?.Diameter ?? 0.0;
            set
            {
                if (_iomObject == null)
                {
                    _iomObject = new TendonDuct();
                }
                _iomObject.Diameter = value;
            }
        }

        /// <summary>
        /// Location (centerline location) - in Rhino units (input/output conversion)
        /// </summary>
        [GHProperty(true, "Location (Rhino units)")]
        public Point3d Location
        {
            // _location is held in SI metres; reads and writes convert to and from the current
            // Rhino units.
            get => RhinoUnitHelper.Instance.ConvertFromSI(_location);
            set => _location = RhinoUnitHelper.Instance.ConvertToSI(value);
        }

        #endregion

        public RhinoTendonDuct()
        {
            _iomObject = new TendonDuct();
        }

        /// <summary>
        /// Constructor with location, id, material duct type, and debonding flag
        /// </summary>
        /// <param name="location">Location</param>
        /// <param name="id">Tendon duct id</param>
        /// <param name="materialDuct">Material duct type (Metal or Plastic)</param>
        /// <param name="isDebondingTube">Whether this is a debonding tube</param>
        /// <param name="diameter">Diameter of the tendon duct</param>
        public RhinoTendonDuct(Point3d location, int id, MaterialDuct materialDuct, bool isDebondingTube, double diameter)
        {
            _iomObject = new TendonDuct();

            // Location goes through the setter, so the point is converted from Rhino units before
            // it is stored.
            Location = location;
            Id = id;
            MaterialDuct = materialDuct;
            IsDebondingTube = isDebondingTube;
            Diameter = diameter;
        }

        /// <summary>
        /// Copy constructor
        /// </summary>
        /// <param name="other">RhinoTendonDuct instance to copy</param>
        public RhinoTendonDuct(RhinoTendonDuct? other)
        {
            // Copy constructor - create new instance
            if (other == null)
            {
                // A null source yields an empty TendonDuct, so the copy always wraps an object.
                _iomObject = new TendonDuct();
                return;
            }

            // Copy IOM object
            _iomObject = new TendonDuct
            {
                Id = other._iomObject?.Id ?? 0,
                MaterialDuct = other._iomObject?.MaterialDuct ?? default(MaterialDuct),
                IsDebondingTube = other._iomObject?.IsDebondingTube ?? false,
                Diameter = other._iomObject?.Diameter ?? 0.0
            };

            // Copy location field
            _location = other._location;
        }

        /// <summary>
        /// IsValid is constant, so the IsValidWhyNot members always report success.
        /// </summary>
        public bool IsValid => true; // TendonDuct is always valid if it exists

        public string TypeName => "PrideZaTendonDuct";

        public string TypeDescription => "IDEATendonDuct";

        string IGH_Goo.IsValidWhyNot
        {
            get
            {
                if (IsValid) return string.Empty;
                return "Invalid Tendon Duct";
            }
        }

        public IGH_Goo Duplicate()
        {
            // Duplicate via copy constructor
            return new RhinoTendonDuct(this);
        }

        public bool CastFrom(object source)
        {
            if (source == null) return false;
            if (source is RhinoTendonDuct rhinoTendonDuct)
            {
                // Copy data from rhinoTendonDuct
                _location = rhinoTendonDuct._location;
                Id = rhinoTendonDuct.Id;
                MaterialDuct = rhinoTendonDuct.MaterialDuct;
                IsDebondingTube = rhinoTendonDuct.IsDebondingTube;
                Diameter = rhinoTendonDuct.Diameter;
                return true;
            }
            else if (source is IGH_Goo goo)
            {
                if (goo is GH_Goo<RhinoTendonDuct> ghGoo && ghGoo.Value != null)
                {
                    // A GH_Goo holding a RhinoTendonDuct is unwrapped and handled by the branch
                    // above.
                    return CastFrom(ghGoo.Value);
                }
                else if (goo.ScriptVariable() is RhinoTendonDuct script)
                {
                    return CastFrom(script);
                }
            }

            return false;
        }

        /// <summary>
        /// Checks run in order, so for Q = object the wrapper is returned rather than the
        /// TendonDuct.
        /// </summary>
        public bool CastTo<Q>(out Q target)
        {
            object value = null;
            if (typeof(Q).IsAssignableFrom(typeof(RhinoTendonDuct)))
            {
                value = this;
            }
            else if (typeof(Q).IsAssignableFrom(typeof(TendonDuct)))
            {
                value = this._iomObject;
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
            reason = "Invalid TendonDuct";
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
            // F3 prints three decimals, so a 0.0654 duct shows as Dia=0.065.
            return $"TendonDuct (Id={Id}, Dia={Diameter:F3})";
        }
    }
}
