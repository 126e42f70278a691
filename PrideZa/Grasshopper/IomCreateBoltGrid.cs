/*
 * Builds an IOM bolt grid goo from points, an optional plate or plane, a bolt assembly, the parts
 * it joins, a length and a name. SolveInstance first settles the base plane, then requires the
 * bolt assembly, then unwraps each connected part goo to its IConnectedPart value. It stops with
 * no output at the first failure. The gathered values go to the RhinoBoltGrid constructor with
 * fixed originalPoint and shear type arguments, and the result is wrapped as the only output.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Drawing;
using PrideZa.IOM2Rhino;
using IdeaRS.OpenModel.Model;
using IdeaRS.OpenModel.Parameters;

namespace PrideZa.Grasshopper
{
	public class IomCreateBoltGrid : GH_Component
	{
		public override GH_Exposure Exposure => GH_Exposure.quinary;

		public IomCreateBoltGrid() : base("Create Bolt Grid (IOM)", "BoltGrid", "Create an IOM Bolt Grid Data which can be Applied to an IOM Connection Data", "IDEA StatiCa", @"  Open Model Create")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddPointParameter("Positions", "P", "List of Bolt Positions in 3D Space Bolt Grid", GH_ParamAccess.list);
			pManager.AddGenericParameter("Plate or Plane", "Pl", "Optional Primary Connection Plate or Plane to Project Positions onto. If no plate or plane is provided the plane will be detected from input Points. If plate is provided, it is automatically added to the connected parts list.", GH_ParamAccess.item);
			pManager.AddGenericParameter("Bolt Assembly", "B", "Bolt Assembly to be assigned to Bolt Grid", GH_ParamAccess.item);
			pManager.AddGenericParameter("Parts Connected", "C", "Plates and Connection Members which are to be connected by Weld", GH_ParamAccess.list);
			// When the input is unconnected, GetData returns this 0.05 default, so boltLength ends
			// up 0.05 rather than its initial 0.
			pManager.AddNumberParameter("Length", "L", "Indicative Bolt Length", GH_ParamAccess.item, 0.05);
			pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
			pManager[1].Optional = true;
			pManager[5].Optional = true;
		}
		
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Bolt Grid", "D", "Open Model Bolt Grid to be added to Connection Data.", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			IGH_Goo goo = null;
			List<Point3d> positions = new List<Point3d>();
			GH_IdeaBoltAssembly boltAssembly = null;
			Plane basePlane = Plane.Unset;
			// A plate given on input 1 is added first, before the parts from input 3, so a plate
			// supplied in both places appears twice.
			List<IConnectedPart> connectedParts = new List<IConnectedPart>();

			DA.GetDataList(0, positions);

			// With no input 1 the plane is detected from more than 2 positions.
			if (DA.GetData(1, ref goo) || positions.Count <= 2)
			{
				// Example: with a plate on input 1, its base plane is copied and the plate joins
				// the parts list; with 3 points and nothing on input 1, this block is skipped and
				// basePlane stays Plane.Unset.
				if (goo is GH_IdeaPlate gH_Plate)
				{
					basePlane = new Plane(gH_Plate.Value.BasePlane);
					connectedParts.Add(gH_Plate.Value);
				}
				else if (goo is GH_Plane gH_Plane)
				{
					basePlane = new Plane(gH_Plane.Value);
				}
				else if (positions.Count > 2)
				{
					// Input 1 held something that is neither plate nor plane: with more than 2
					// points it is ignored and Plane.Unset goes on to RhinoBoltGrid.
					basePlane = Plane.Unset;
				}
				else
				{
					// With two or fewer positions an error is reported and the solve stops.
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Please provide PLATE or PLANE or more than 2 Positions");
					return;
				}
			}

			// Without a bolt assembly the solve ends with no output and no message of its own.
			if (!DA.GetData(2, ref boltAssembly))
			{
				return;
			}

			List<IGH_ConnectedPart> inConnectedParts = new List<IGH_ConnectedPart>();

			DA.GetDataList(3, inConnectedParts);

			// A single part that is neither plate nor connected member aborts the whole grid, not
			// just that part.
			foreach (var part in inConnectedParts)
			{
				if (part is GH_IdeaPlate plate)
				{
					connectedParts.Add(plate.Value);
				}
				else if (part is GH_IdeaConnectedMember member)
				{
					connectedParts.Add(member.Value);

				}
				else
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provide Plate or Connected Member for Part 1");
					return;
				}
			}

			double boltLength = 0;
			DA.GetData(4, ref boltLength);

			string name = "";
			// Name stays empty when the optional input is unconnected.
			DA.GetData(5, ref name);


			// originalPoint true and BoltShearType.Interaction are fixed here and are not exposed
			// as inputs.
			RhinoBoltGrid boltGrid = new RhinoBoltGrid(null, positions, basePlane, 
				boltAssembly.Value, connectedParts, boltLength, 
				originalPoint: true, BoltShearType.Interaction, name);

			DA.SetData(0, new GH_IdeaBoltGrid(boltGrid));
		}


		protected override Bitmap Icon { get { return VeltaLio.Properties.Resources.bolt_grid_add; } }
		public override Guid ComponentGuid { get { return new Guid("{0bcb89c6-b0a3-494e-8a4f-dc465f54625d}"); } }
	}
}
