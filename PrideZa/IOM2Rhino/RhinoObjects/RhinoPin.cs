/*
 * Wraps an exchange Pin. The dimension and flag properties read and write straight through to
 * _iomObject, so it has to exist before any of them is set. The Material is kept as a
 * RhinoMaterial and turned into a reference only in SetIomObject.
 */
using PrideZa.IOM2Rhino.OpenModelRS;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Material;
using Rhino;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
	public class RhinoPin : OpenModelObject<IdeaRS.OpenModel.Material.Pin>
	{
		public RhinoMaterial Material { get; set; }

		public double Diameter {
			get {
				return _iomObject.Diameter;
			}

			set {
				_iomObject.Diameter = value;
			}
		}

		public double HoleDiameter {
			get {
				return _iomObject.HoleDiameter;
			}

			set {
				_iomObject.HoleDiameter = value;
			}
		}

		public bool HasPinCap {
			get {
				return _iomObject.HasPinCap;
			}

			set {
				_iomObject.HasPinCap = value;
			}
		}

		public double PinCapDiameter {
			get {
				return _iomObject.PinCapDiameter;
			}

			set {
				_iomObject.PinCapDiameter = value;
			}
		}

		public double PinCapThickness {
			get {
				return _iomObject.PinCapThickness;
			}

			set {
				_iomObject.PinCapThickness = value;
			}
		}

		public double PinOverlap {
			get {
				return _iomObject.PinOverlap;
			}

			set {
				_iomObject.PinOverlap = value;
			}
		}

		public bool LoadFromLibrary {
			get {
				return _iomObject.LoadFromLibrary;
			}

			set {
				_iomObject.LoadFromLibrary = value;
			}
		}

		public RhinoPin(Pin pin, RhinoMaterial material) : base(pin, pin.Name) {
			Material = material;
		}

		public RhinoPin(string name, RhinoMaterial material, double diameter, double holeDiameter, bool hasPinCap,
						double pinCapDiameter, double pinCapThickness, double pinOverlap, bool loadFromLibrary) : base (name, 0) {
			// Must come before the property assignments below, since their setters write into this
			// object.
			_iomObject = new Pin();
			Material = material;
			Diameter = diameter;
			HoleDiameter = holeDiameter;
			HasPinCap = hasPinCap;
			PinCapDiameter = pinCapDiameter;
			PinCapThickness = pinCapThickness;
			PinOverlap = pinOverlap;
			LoadFromLibrary = loadFromLibrary;
		}

		internal override void SetIomObject() {
			_iomObject.Name = Name;
			_iomObject.Id = Id;
			// Material must be set before this is called.
			_iomObject.Material = new ReferenceElement(Material.IomObject);
		}

		public override string DefaultPrefix() {
			return "Pin";
		}
		public override object Duplicate() {
			// The copy gets a fresh Pin with Id 0 and the same values, and it shares the Material.
			return new RhinoPin(Name, Material, Diameter, HoleDiameter, HasPinCap, PinCapDiameter, PinCapThickness, PinOverlap, LoadFromLibrary);
		}
	}
}
