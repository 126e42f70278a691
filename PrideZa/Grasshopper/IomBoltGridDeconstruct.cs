/*
 * Unpacks an IOM bolt grid goo into its separate values so they can be inspected or edited
 * downstream, mirroring the inputs of the create bolt grid component. SolveInstance reads the
 * single input by name. It copies positions, base plane, bolt length and name straight from the
 * wrapped grid. It rewraps the bolt assembly and the connected parts in their Grasshopper goo
 * types so they can feed other components again. No output is written when no grid arrives.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using PrideZa.IOM2Rhino;

namespace PrideZa.Grasshopper
{
	public class IomBoltGridDeconstruct : GH_Component
	{
		/// <summary>
		/// Places the component in the fifth toolbar section, next to the create bolt grid
		/// component.
		/// </summary>
		public override GH_Exposure Exposure => GH_Exposure.quinary;

		public IomBoltGridDeconstruct() : base("Deconstruct Bolt Grid (IOM)", "BoltGridDec", "Deconstruct Bolt Grid Data", "IDEA StatiCa", @"  Open Model Create")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Bolt Grid", "BG", "Open Model Bolt Grid to be added to Connection Data.", GH_ParamAccess.item);
		}
		
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddPointParameter("Positions", "P", "List of Bolt Positions in 3D Space Bolt Grid", GH_ParamAccess.list);
			pManager.AddPlaneParameter("Plane", "P", "Plane of bolt grid", GH_ParamAccess.item);
			pManager.AddGenericParameter("Bolt Assembly", "B", "Bolt Assembly to be assigned to Bolt Grid", GH_ParamAccess.item);
			pManager.AddGenericParameter("Parts Connected", "C", "Plates and Connection Members which are to be connected by grid", GH_ParamAccess.list);
			pManager.AddNumberParameter("Bolt Length", "L", "Indicative Bolt Length", GH_ParamAccess.item);
			pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_IdeaBoltGrid boltGrid = null;
			List<IGH_ConnectedPart> connectedParts = new List<IGH_ConnectedPart>();
			// Outputs below are addressed by name, so renaming a parameter in RegisterOutputParams
			// means renaming it here too.
			if(DA.GetData("Bolt Grid", ref boltGrid))
			{
				DA.SetDataList("Positions", boltGrid.Value.Positions);

				DA.SetData("Plane", boltGrid.Value.BasePlane);

				DA.SetData("Bolt Assembly", new GH_IdeaBoltAssembly(boltGrid.Value.BoltAssembly));
				// Only RhinoPlate and RhinoConnectedMember parts are rewrapped and any other part
				// type is skipped, so this list can be shorter than ConnectedParts.
				foreach (var item in boltGrid.Value.ConnectedParts)
				{
					if (item is IOM2Rhino.RhinoPlate plate)
					{
						connectedParts.Add(new GH_IdeaPlate(plate));
					}
					else if (item is IOM2Rhino.RhinoConnectedMember member)
					{
						connectedParts.Add(new GH_IdeaConnectedMember(member));
					}
				}
				DA.SetDataList("Parts Connected", connectedParts);
				// The Bolt Length output is filled from the grid's AnchorLen value.
				DA.SetData("Bolt Length", boltGrid.Value.AnchorLen);
				DA.SetData("Name", boltGrid.Value.Name);

			}
		}

		protected override Bitmap Icon { get { return VeltaLio.Properties.Resources.bolt_grid_add; } }
		/// <summary>
		/// Grasshopper identifies the component in saved definitions by this Guid, so it must stay
		/// fixed.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid("{fac7612b-f405-4981-98d2-17d9b566306a}"); } }
	}
}
