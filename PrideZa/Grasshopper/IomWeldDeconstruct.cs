/*
 * Splits an IOM weld goo back into its curve, two parts, weld property and name, matching the
 * inputs of the create weld component. Outputs are set by name, and only when a weld arrives. Each
 * part is rewrapped according to its runtime type so it can feed other components again.
 */
using PrideZa.IOM2Rhino;
using Grasshopper.Kernel;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PrideZa.Grasshopper
{
	public class IomWeldDeconstruct : GH_Component
	{
		public override GH_Exposure Exposure { get { return GH_Exposure.quinary | GH_Exposure.obscure; } }

		public IomWeldDeconstruct() : base("Deconstruct Weld (IOM)", "WelddDec", "Deconstruct Weld Data", "IDEA StatiCa", @"  Open Model Create")
		{
		}

		protected override void RegisterInputParams(GH_InputParamManager pManager)
		{
			pManager.AddGenericParameter("Weld", "W", "Weld Data to be deconstructed", GH_ParamAccess.item);
		}
		
		protected override void RegisterOutputParams(GH_OutputParamManager pManager)
		{
			pManager.AddCurveParameter("Line", "L", "List of lines to Create Weld", GH_ParamAccess.item);
			pManager.AddGenericParameter("Part 1", "1", "Plate and Connection Members which are to be connected by Weld", GH_ParamAccess.item);
			pManager.AddGenericParameter("Part 2", "2", "Plate and Connection Members which are to be connected by Weld", GH_ParamAccess.item);
			pManager.AddGenericParameter("Weld Prop", "W", "Weld Property", GH_ParamAccess.item);
			pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
		}

		protected override void SolveInstance(IGH_DataAccess DA)
		{
			GH_IdeaWeld weld = null;
			if(DA.GetData("Weld", ref weld))
			{
				DA.SetData("Line", weld.Value.Line);

				var p1 = weld.Value.PartOne;
				var p2 = weld.Value.PartTwo;

				// Only RhinoPlate and RhinoConnectedMember are rewrapped; any other part type
				// leaves c1 null, and that null is what the Part 1 output receives.
				IGH_ConnectedPart c1 = null;
				if(p1 is IOM2Rhino.RhinoPlate plate1)
				{
					c1 = new GH_IdeaPlate(plate1);
				}
				else if(p1 is IOM2Rhino.RhinoConnectedMember member1)
				{
					c1 = new GH_IdeaConnectedMember(member1);
				}

				// The second part follows the same rule, independently of the first.
				IGH_ConnectedPart c2 = null;
				if (p2 is IOM2Rhino.RhinoPlate plate2)
				{
					c2 = new GH_IdeaPlate(plate2);
				}
				else if (p2 is IOM2Rhino.RhinoConnectedMember member2)
				{
					c2 = new GH_IdeaConnectedMember(member2);
				}

				DA.SetData("Part 1", c1);
				DA.SetData("Part 2", c2);
				DA.SetData("Weld Prop", new GH_IdeaWeldProp(weld.Value.WeldProperty));
				// Name is read from the GH_IdeaWeld goo itself rather than from the wrapped
				// RhinoWeld.
				DA.SetData("Name", weld.Name);

			}
		}

		protected override Bitmap Icon { get { return VeltaLio.Properties.Resources.weld_add; } }
		/// <summary>
		/// Grasshopper identifies the component in saved definitions by this Guid, so it must stay
		/// fixed.
		/// </summary>
		public override Guid ComponentGuid { get { return new Guid("{92b4cb91-3b00-4f74-9497-6e03b1a3a2f9}"); } }
	}
}
