/*
 * Builds a weld output from a curve, two parts, a weld property, and an optional plane and name.
 * SolveInstance reads the curve first, and without it nothing is output. It then requires the weld
 * property. Each part is narrowed to a plate, connected member or stiffening member; anything else
 * stops the solve with an error. The resolved parts, the plane, the property value and the name go
 * into one RhinoWeld, which is output wrapped in GH_IdeaWeld.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Exceptions;
using Grasshopper.Kernel.Types;
using Rhino.Geometry;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Interfaces;
using System;
using System.Collections.Generic;
using PrideZa.IOM2Rhino.RhinoObjects;
using IdeaRS.OpenModel;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino;

namespace VeltaLio.Components.OpenModelCreate
{
    /// <summary>
    /// Grasshopper component building a weld between two parts (plate, connected member or
    /// stiffening member) along a curve.
    /// </summary>
    public class IomCreateWeld : GH_Component
    {
        public IomCreateWeld() : base("Create Weld (IOM)", "Weld", "Create an IOM Weld Data which can be Applied to an IOM Connection Data", "IDEA StatiCa", "  Open Model Create") { }
        /// <summary>
        /// The flags place the component in the fifth ribbon group and also mark it obscure, so
        /// Grasshopper hides it from the ribbon.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.quinary | GH_Exposure.obscure;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddCurveParameter("Line", "L", "List of lines to Create Weld", GH_ParamAccess.item);
            pManager.AddGenericParameter("Part 1", "1", "Plate and Connection Members which are to be connected by Weld", GH_ParamAccess.item);
            pManager.AddGenericParameter("Part 2", "2", "Plate and Connection Members which are to be connected by Weld", GH_ParamAccess.item);
            pManager.AddGenericParameter("Weld Prop", "W", "Weld Property", GH_ParamAccess.item);
            pManager.AddPlaneParameter("Plane", "P", "Optional Plane to Project Lines onto", GH_ParamAccess.item);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            // Only the projection plane and the name are optional; the plane stays Plane.Unset
            // when not supplied.
            pManager[4].Optional = pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Weld", "D", "Open Model Weld Data to be added to Connection Data.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            Curve weldLine = null;
            // When no curve is supplied the method ends without a message of its own, and the
            // output stays empty.
            if (DA.GetData(0, ref weldLine))
            {
                // Parts are read through the shared connected-part interface and then narrowed by
                // type, since the inputs are generic.
                IGH_ConnectedPart part1 = null;
                IGH_ConnectedPart part2 = null;
                // The results of these reads are ignored. A missing part stays null, matches none
                // of the type tests below, and ends the solve with the error for that part.
                DA.GetData(1, ref part1);
                DA.GetData(2, ref part2);

                GH_IdeaWeldProp weldProperty = null;
                // The weld property is checked before the parts, so a missing property returns
                // quietly before any part error can be reported.
                if (!DA.GetData(3, ref weldProperty))
                    return;

                IConnectedPart partOne;
                IConnectedPart partTwo;
                Plane plane = Plane.Unset;
                // Without this input the plane remains Plane.Unset, and RhinoWeld receives it in
                // that state.
                DA.GetData(4, ref plane);
                //get build plate
                if (part1 is GH_IdeaPlate part1Plate)
                {
                    partOne = part1Plate.Value;
                }
                else if (part1 is GH_IdeaConnectedMember part1ConnectedMember)
                {
                    partOne = part1ConnectedMember.Value;
                }
                else if (part1 is GH_IdeaStiffeningMember part1Stiffener)
                {
                    partOne = part1Stiffener.Value;
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provide Plate or Connected Member for Part 1");
                    return;
                }
                // Part 2 is resolved the same way as part 1, but only after part 1 has passed, so
                // a bad part 1 hides any problem with part 2.
                if (part2 is GH_IdeaPlate part2Plate)
                {
                    partTwo = part2Plate.Value;
                }
                else if (part2 is GH_IdeaConnectedMember part2ConnectedMember)
                {
                    partTwo = part2ConnectedMember.Value;
                }
                else if (part2 is GH_IdeaStiffeningMember part2Stiffener)
                {
                    partTwo = part2Stiffener.Value;
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provide Plate or Connected Member for Part 2");
                    return;
                }
                string name = "";
                // If no name is supplied, the empty string is kept and passed on.
                DA.GetData(5, ref name);

                // The arguments go in this order: curve, plane, property value, first part, second
                // part, name.
                RhinoWeld weld = new RhinoWeld(weldLine, plane, weldProperty.Value, partOne, partTwo, name);
                DA.SetData(0, new GH_IdeaWeld(weld));
            }
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.weld_add;
        /// <summary>
        /// Grasshopper uses this GUID to find the component in saved definitions, so changing it
        /// breaks files that already use it.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{a44faabd-3d11-4e2f-82ea-4c6aced556dd}");
    }
}
