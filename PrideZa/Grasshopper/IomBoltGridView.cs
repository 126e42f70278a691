/*
 * Shows an IOM bolt grid as plain geometry: its base plane, bolt positions, bolt vector curves and
 * connected parts. SolveInstance reads the grid by index. Only when a grid arrives does it fill
 * each output from the wrapped grid, taking the curves and parts list from the grid's own
 * GetBoltVectors and GetConnectedParts.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;

namespace PrideZa.Grasshopper
{
	public class IomBoltGridView : GH_Component
	{
		public IomBoltGridView() : base("Bolt Grid View (IOM)", "IOMBGView", "Get Different Geometry Representations of IOM Geometry", "IDEA StatiCa", @"  Open Model Create")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Bolt Grid", "B", "IOM Bolt Grid", GH_ParamAccess.item);
		}

		/// <summary>
		/// Sixth toolbar section, flagged obscure.
		/// </summary>
		public override GH_Exposure Exposure => GH_Exposure.senary | GH_Exposure.obscure;

		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddPlaneParameter("Plane", "P", "Plane of Bolt Grid", GH_ParamAccess.item);
			pManager.AddPointParameter("Positions", "L", "Locations of Bolts in 3D space", GH_ParamAccess.list);
			pManager.AddCurveParameter("Bolt Vectors", "V", "Bolt Vectors are a Line from the Location Point and the Bolt Length in the direction of the Plane Z Axis.", GH_ParamAccess.list);
			pManager.AddGenericParameter("Connected Parts", "P", "Parts that are connected by the bolt Grid", GH_ParamAccess.list);
			
		}
		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_IdeaBoltGrid boltGrid = null;
			if(DA.GetData(0, ref boltGrid))
			{
				// Output indices follow the order of registration in RegisterOutputParams, so
				// reordering the outputs there means changing these indices as well.
				DA.SetData(0, boltGrid.Value.BasePlane);
				DA.SetDataList(1, boltGrid.Value.Positions);
				DA.SetDataList(2, boltGrid.Value.GetBoltVectors());
				DA.SetDataList(3, boltGrid.Value.GetConnectedParts());
			}
		}

		protected override Bitmap Icon { get { return VeltaLio.Properties.Resources.bolt_grid_eye; } }
		public override Guid ComponentGuid { get { return new Guid("7761EE64-27A0-4DCC-ABDE-9470E10F4B15"); } }
	}
}
