/*
 * Builds the anchor grid of a connection point in one of two ways: from an imported grid, taking
 * its bolt assembly from the shared storage by id, or from positions, a plane and anchor settings,
 * with the settings written straight into the wrapped object.
 */
using System.Collections.Generic;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Connection;
using IdeaRS.OpenModel.Parameters;
using PrideZa.IOM2Rhino.Factories;
using PrideZa.IOM2Rhino.Interfaces;
using Rhino.Geometry;

namespace PrideZa.IOM2Rhino.RhinoObjects
{
	/// <summary>
	/// Fastener grid of anchors embedded in a concrete block; the assembly is turned into a
	/// reference only when exported.
	/// </summary>
	public class RhinoAnchorGrid : RhinoFastenerGrid<AnchorGrid>
	{
		public RhinoBoltAssembly BoltAssembly { get; set; }

		public RhinoConcreteBlock ConcreteBlock { get; }

		internal RhinoAnchorGrid(AnchorGrid anchorGrid, SimpleStorage<RhinoBoltAssembly> boltAssemblies, RhinoConnectionPoint connectionPoint) : base(anchorGrid, connectionPoint)
		{
			// Only the bolt assembly is resolved here; the anchor settings stay in the imported
			// object as they were read.
			BoltAssembly = boltAssemblies.GetById(anchorGrid.BoltAssembly.Id);
		}

		public RhinoAnchorGrid(RhinoConnectionPoint connectionPoint, Plane basePlane, bool shearInThread, RhinoConcreteBlock concreteBlock, AnchorType anchorType, double washerSize, double anchorLength, double hookLength, RhinoBoltAssembly boltAssembly, List<Point3d> positions, List<IConnectedPart> connectedParts, string name, double length) : base(connectionPoint, positions, basePlane, connectedParts, name, length)
		{
			BoltAssembly = boltAssembly;
			ConcreteBlock = concreteBlock;
			// Anchor settings have no properties of their own and live only in the wrapped object,
			// which Duplicate reads them back from.
			_iomObject.ShearInThread = shearInThread;
			_iomObject.AnchorType = anchorType;
			_iomObject.WasherSize = washerSize;
			_iomObject.AnchorLen = anchorLength;
			_iomObject.HookLength = hookLength;
		}

		internal override void SetIomObject()
		{
			// Set before the base call, so the reference follows whatever assembly BoltAssembly
			// holds at export time.
			_iomObject.BoltAssembly = new ReferenceElement(BoltAssembly.IomObject);
			base.SetIomObject();
		}

		public override string DefaultPrefix()
		{
			return "AnchorGrid";
		}

		public override object Duplicate()
		{
			// The copy takes the same connection point and concrete block as this grid.
			return new RhinoAnchorGrid(_connectionPoint, BasePlane, _iomObject.ShearInThread, ConcreteBlock, _iomObject.AnchorType, _iomObject.WasherSize, _iomObject.AnchorLen, _iomObject.HookLength, BoltAssembly, Positions, ConnectedParts, Name, Length);
		}
	}
}
