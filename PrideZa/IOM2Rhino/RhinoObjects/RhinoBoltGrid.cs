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
	/// Fastener grid of bolts of one bolt assembly; the assembly is turned into a reference only
	/// when exported.
	/// </summary>
	public class RhinoBoltGrid : RhinoFastenerGrid<BoltGrid>
	{
		public RhinoBoltAssembly BoltAssembly { get; set; }

		public bool ShearInThread
		{
			get => _iomObject.ShearInThread;
			set => _iomObject.ShearInThread = value;
		}

		public BoltShearType BoltShearType
		{
			get => _iomObject.BoltShearType;
			set => _iomObject.BoltShearType = value;
		}

		internal RhinoBoltGrid(BoltGrid boltGrid, SimpleStorage<RhinoBoltAssembly> boltAssemblies, RhinoConnectionPoint connectionPoint) : base(boltGrid, connectionPoint)
		{
			BoltAssembly = boltAssemblies.GetById(boltGrid.BoltAssembly.Id);
		}

		public RhinoBoltGrid(RhinoConnectionPoint connectionPoint, bool shearInThread, BoltShearType shearType, RhinoBoltAssembly boltAssembly, Plane basePlane, List<Point3d> positions, List<IConnectedPart> connectedParts, string name, double length) : base(connectionPoint, positions, basePlane, connectedParts, name, length)
		{
			BoltAssembly = boltAssembly;
			ShearInThread = shearInThread;
			BoltShearType = shearType;
		}

		/// <summary>
		/// One line per bolt, from its position along the plane's Z axis for the bolt length.
		/// </summary>
		public List<LineCurve> GetBoltVectors()
		{
			return Positions.ConvertAll(x => new LineCurve(x, x + Length * BasePlane.ZAxis));
		}

		/// <summary>
		/// Bolt-specific fields are written first, then the base writes the shared grid data.
		/// </summary>
		internal override void SetIomObject()
		{
			_iomObject.BoltAssembly = new ReferenceElement(BoltAssembly.IomObject);
			base.SetIomObject();
		}

		public override string DefaultPrefix()
		{
			return "BoltGrid";
		}

		public override object Duplicate()
		{
			return new RhinoBoltGrid(_connectionPoint, ShearInThread, BoltShearType, BoltAssembly, BasePlane, Positions, ConnectedParts, Name, Length);
		}
	}
}
