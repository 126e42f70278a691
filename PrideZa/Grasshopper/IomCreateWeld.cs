/*
 * Builds an IOM weld goo from a curve, the two parts it joins, a weld property, an optional
 * projection plane and a name. SolveInstance reads its inputs by name, and nothing happens without
 * a curve. A missing weld property ends the solve before the parts are checked. Each part goo is
 * unwrapped to its IConnectedPart value; plate, connected member and stiffening member are
 * accepted, and anything else stops the solve with an error naming that part. The values go to
 * RhinoWeld, wrapped as the only output.
 */
using Grasshopper.Kernel;
using Rhino.Geometry;
using System;
using System.Drawing;
using PrideZa.IOM2Rhino;
using System.Collections.Generic;

namespace PrideZa.Grasshopper
{
	public class IomCreateWeld : GH_Component
	{
		public override GH_Exposure Exposure { get { return GH_Exposure.quinary | GH_Exposure.obscure; } }

		public IomCreateWeld() : base("Create Weld (IOM)", "Weld", "Create an IOM Weld Data which can be Applied to an IOM Connection Data", "IDEA StatiCa", @"  Open Model Create")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddCurveParameter("Line", "L", "List of lines to Create Weld", GH_ParamAccess.item);
			pManager.AddGenericParameter("Part 1", "1", "Plate and Connection Members which are to be connected by Weld", GH_ParamAccess.item);
			pManager.AddGenericParameter("Part 2", "2", "Plate and Connection Members which are to be connected by Weld", GH_ParamAccess.item);
			pManager.AddGenericParameter("Weld Prop", "W", "Weld Property", GH_ParamAccess.item);
			pManager.AddPlaneParameter("Plane", "P", "Optional Plane to Project Lines onto", GH_ParamAccess.item);
			pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
			pManager[4].Optional = true;
			pManager[5].Optional = true;
		}
		
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddGenericParameter("Weld", "D", "Open Model Weld Data to be added to Connection Data.", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			Curve line = null;
			GH_IdeaWeldProp weldProp = null;
			if(DA.GetData("Line", ref line))
			{
				IGH_ConnectedPart p1 = null, p2 = null;
				// The success flags are not checked: an unconnected part leaves null, which fails
				// every type test below and reports the error for that part.
				DA.GetData("Part 1", ref p1);
				DA.GetData("Part 2", ref p2);
				if (!DA.GetData("Weld Prop", ref weldProp))
				{
					return;
				}

				IConnectedPart P1, P2;
				// Stays Plane.Unset when the optional plane input is empty, and RhinoWeld then
				// receives Plane.Unset.
				Plane pn = Plane.Unset;
				DA.GetData("Plane", ref pn);

				if (p1 is GH_IdeaPlate plate1)
				{
					P1 = plate1.Value;
				}
				else if (p1 is GH_IdeaConnectedMember member1)
				{
					P1 = member1.Value;
				}
				else if (p1 is GH_IdeaStiffeningMember stiff1)
				{
					P1 = stiff1.Value;
				}
				else
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provide Plate or Connected Member for Part 1");
					return;
				}

				// Part 2 accepts the same three types as Part 1, and an error on Part 1 returns
				// before Part 2 is examined.
				if (p2 is GH_IdeaPlate plate2)
				{
					P2 = plate2.Value;
				}
				else if (p2 is GH_IdeaConnectedMember member2)
				{
					P2 = member2.Value;
				}
				else if (p2 is GH_IdeaStiffeningMember stiff2)
				{
					P2 = stiff2.Value;
				}
				else
				{
					AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provide Plate or Connected Member for Part 2");
					return;
				}

				string name = "";
				// Name stays empty when the optional input is unconnected.
				DA.GetData("Name", ref name);

				RhinoWeld weld = new RhinoWeld(line, pn, weldProp.Value, P1, P2, name);


				DA.SetData(0, new GH_IdeaWeld(weld));
			}
		}

		protected override Bitmap Icon { get { return VeltaLio.Properties.Resources.weld_add; } }
		/// <summary>
		/// Grasshopper identifies the component in saved definitions by this Guid, so it must stay
		/// fixed.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid("{a44faabd-3d11-4e2f-82ea-4c6aced556dd}"); } }
	}
}
