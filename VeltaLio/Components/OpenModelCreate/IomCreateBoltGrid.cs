/*
 * Grasshopper component that builds a RhinoBoltGrid from bolt positions, an optional plate or
 * plane, a bolt assembly and the parts the grid connects, and outputs it wrapped in
 * GH_IdeaBoltGrid. Plane selection and part conversion follow the anchor grid component. Unlike
 * there, the plane is passed on unflipped, the shear type is fixed, and only the length and the
 * name are extra settings.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Parameters;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Interfaces;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomCreateBoltGrid : GH_Component
    {
        public IomCreateBoltGrid()
          : base("Create Bolt Grid (IOM)", "BoltGrid",
              "Create an IOM Bolt Grid Data which can be Applied to an IOM Connection Data",
              "IDEA StatiCa", "  Open Model Create")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Positions", "P", "List of Bolt Positions in 3D Space Bolt Grid", GH_ParamAccess.list);
            pManager.AddGenericParameter("Plate or Plane", "Pl", "Optional Primary Connection Plate or Plane to Project Positions onto. If no plate or plane is provided the plane will be detected from input Points. If plate is provided, it is automatically added to the connected parts list.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Bolt Assembly", "B", "Bolt Assembly to be assigned to Bolt Grid", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parts Connected", "C", "Plates and Connection Members which are to be connected by Weld", GH_ParamAccess.list);
            pManager.AddNumberParameter("Length", "L", "Indicative Bolt Length", GH_ParamAccess.item, 0.05);
            pManager.AddTextParameter("Name", "N", "Name", GH_ParamAccess.item);
            // Only Plate or Plane and Name are optional, so Parts Connected is required here,
            // unlike in the anchor grid component. Name has no default, so a missing name leaves
            // the local empty string.
            pManager[1].Optional = pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Bolt Grid", "D", "Open Model Bolt Grid to be added to Connection Data.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo plateOrPlane = null;
            List<Point3d> positions = new();
            GH_IdeaBoltAssembly bA = null;
            Plane basePlane = Plane.Unset;
            List<IConnectedPart> connectedParts = new();

            DA.GetDataList(0, positions);

            // As in the anchor grid component, a missing input 1 leaves the plane as Plane.Unset,
            // to be detected from more than 2 positions.
            if (DA.GetData(1, ref plateOrPlane) || positions.Count <= 2)
            {
                // A plate supplies both the plane and the first connected part, ahead of any parts
                // from input 3.
                if (plateOrPlane is GH_IdeaPlate plateP)
                {
                    basePlane = new(plateP.Value.BasePlane);
                    connectedParts.Add(plateP.Value);
                }
                else if (plateOrPlane is GH_Plane ghPlane)
                {
                    basePlane = new(ghPlane.Value);
                }
                else if (positions.Count > 2)
                {
                    // With more than 2 positions, an input 1 item that is neither a plate nor a
                    // plane is ignored, and the grid is built on Plane.Unset.
                    basePlane = Plane.Unset;
                }
                else
                {
                    // No plane can be had, so no grid is built.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Please provide PLATE or PLANE or more than 2 Positions");
                    return;
                }
            }

            // Without a bolt assembly the solve ends with no output.
            if (!DA.GetData(2, ref bA))
                return;

            var ghConnectedParts = new List<IGH_ConnectedPart>();

            // The return value is ignored; if the read fails the list stays empty and the loop
            // adds nothing.
            DA.GetDataList(3, ghConnectedParts);


            // Each part must be a plate or a connected member. Any other item stops the solve with
            // an error and no output, even if earlier parts were valid.
            foreach (var part in ghConnectedParts)
            {
                if (part is GH_IdeaPlate plate)
                {
                    connectedParts.Add(plate.Value);
                }
                else if (part is GH_IdeaConnectedMember connectedMember)
                {
                    connectedParts.Add(connectedMember.Value);
                }
                else
                {
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Provide Plate or Connected Member for Part 1");
                    return;
                }
            }

            // Stays 0.0 only when the read fails; otherwise it takes the input value or its
            // default of 0.05.
            var boltLength = 0.0;
            DA.GetData(4, ref boltLength);

            var name = "";
            DA.GetData(5, ref name);

            // The second argument is always true and the shear type is always BoltShearType.Shank,
            // whatever the inputs. The plane goes in exactly as chosen above.
            var boltGrid = new RhinoBoltGrid(null, true, BoltShearType.Shank, bA.Value, basePlane, positions, connectedParts, name, boltLength);
            DA.SetData(0, new GH_IdeaBoltGrid(boltGrid));
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                return Properties.Resources.bolt_grid_add;
            }
        }

        /// <summary>
        /// Gets the unique ID for this component. Do not change this ID after release.
        /// </summary>
        public override Guid ComponentGuid
        {
            get { return new Guid("{0bcb89c6-b0a3-494e-8a4f-dc465f54625d}"); }
        }
    }
}
