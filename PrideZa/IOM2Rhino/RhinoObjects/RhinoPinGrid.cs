/*
 * A fastener grid of pins. IsReplaceable lives directly on the exchange object, while the pin is
 * kept as a RhinoPin. SetIomObject writes the pin-specific fields and then lets the base grid
 * write its own.
 */
using System.Collections.Generic;
using Rhino.Geometry;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Connection;
using PrideZa.IOM2Rhino.Interfaces;

namespace PrideZa.IOM2Rhino.RhinoObjects {
	public class RhinoPinGrid : RhinoFastenerGrid<PinGrid> {

		private RhinoPin _pin;

		public bool IsReplaceable
		{
			get
			{
				return _iomObject.IsReplaceable;
			}

			set
			{
				_iomObject.IsReplaceable = value;
			}
		}

		public RhinoPin Pin {
			get {
				return _pin;
			}

			set {
				_pin = value;
			}
		}

		public RhinoPinGrid(IdeaRS.OpenModel.Connection.PinGrid pinGrid, RhinoPin pin, RhinoConnectionPoint connectionPoint) : base(pinGrid, connectionPoint) {
			Pin = pin;
			IsReplaceable = pinGrid.IsReplaceable;
		}

		public RhinoPinGrid(RhinoConnectionPoint connectionPoint, Plane basePlane, bool isReplaceable, RhinoPin pin, List<Point3d> positions, List<IConnectedPart> connectedParts, string name, double length) : base(connectionPoint, positions, basePlane, connectedParts, name, length) {
			Pin = pin;
			IsReplaceable = isReplaceable;
		}

		internal override void SetIomObject() {
			_iomObject.IsReplaceable = IsReplaceable;
			_iomObject.Pin = new ReferenceElement(Pin.IomObject);
			// Pin must be non-null, since its reference is written before the base fields.
			base.SetIomObject();
		}

		public override string DefaultPrefix() {
			return "PinGrid";
		}
		public override object Duplicate() {
			// The copy shares the connection point, pin, positions list and connected-parts list
			// with this grid.
			return new RhinoPinGrid(_connectionPoint, BasePlane, IsReplaceable, Pin, Positions, ConnectedParts, Name, Length);
		}
	}
}
