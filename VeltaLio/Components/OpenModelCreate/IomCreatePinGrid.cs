/*
 * Collects pin positions, an optional plate or plane, a pin, connected parts, a replaceable flag,
 * a length and a name, and wraps them as a RhinoPinGrid in a GH_IdeaPinGrid output. The plane step
 * decides what plane is passed on. A plate gives its base plane and is put first in the connected
 * parts, a plane is used directly, and with neither the grid needs more than 2 positions. Any
 * early return leaves the output empty.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Interfaces;
using Rhino.Geometry;
using System;
using System.Collections.Generic;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomCreatePinGrid : GH_Component
    {
        public IomCreatePinGrid()
          : base("Create Pin Grid (IOM)", "PinGrid",
            "Create an IOM Pin Grid Data which can be Applied to an IOM Connection Data",
            "IDEA StatiCa", "  Open Model Create")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.quinary;

        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Positions", "P", "List of Pin Positions in 3D Space", GH_ParamAccess.list);
            pManager.AddGenericParameter("Plate or Plane", "Pl", "Optional Primary Connection Plate or Plane to Project Positions onto. If no plate or plane is provided the plane will be detected from input Points. If plate is provided, it is automatically added to the connected parts list.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Pin", "P", "Pin to be assigned to Pin Grid", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parts Connected", "C", "", GH_ParamAccess.list);
            pManager.AddBooleanParameter("Is Replaceable", "R", "Is Replaceable", GH_ParamAccess.item, false);
            pManager.AddNumberParameter("Length", "L", "Pin Length", GH_ParamAccess.item, 0.05);
            pManager.AddTextParameter("Name", "N", "Name of Pin Grid", GH_ParamAccess.item, "");
            // Only the plate or plane and the connected parts list are optional; the rest are
            // required or have defaults.
            pManager[1].Optional = pManager[3].Optional = true;
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Pin Grid", "D", "Open Model Pin Grid to be added to Connection Data.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            IGH_Goo plateOrPlane = null;
            bool isReplaceable = false;
            GH_IdeaPin ghPin = null;
            List<Point3d> positions = new();
            List<IConnectedPart> connectedParts = new();
            double pinLength = 0.05;
            DA.GetDataList(0, positions);
            // Stays unset unless a plate or plane is given, leaving plane detection from more than
            // 2 points to the pin grid.
            Plane plane = Plane.Unset;
            // The block runs when index 1 was read, or when there are too few points to fall back
            // on. With 3 or more points and nothing at index 1 it is skipped. Example: 2 points
            // and no input give a null plateOrPlane, which matches neither type and is not over 2,
            // so the warning fires.
            if (DA.GetData(1, ref plateOrPlane) || positions.Count <= 2)
            {
                if (plateOrPlane is GH_IdeaPlate ghPlate)
                {
                    plane = new Plane(ghPlate.Value.BasePlane);
                    connectedParts.Add(ghPlate.Value);
                }
                else if (plateOrPlane is GH_Plane ghPlane)
                {
                    plane = new Plane(ghPlane.Value);
                }
                else if (positions.Count > 2)
                {
                    // Reached when index 1 held something other than a plate or plane but there
                    // are enough points, so that input is ignored.
                    plane = Plane.Unset;
                }
                else
                {
                    // No plane can be had, so no grid is built.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Please provide PLATE or PLANE or more than 2 Positions");
                    return;
                }
            }

            // Without a pin the solve ends here with no output.
            if (!DA.GetData(2, ref ghPin))
                return;

            List<IGH_ConnectedPart> ghConnectedParts = new();
            DA.GetDataList(3, ghConnectedParts);
            DA.GetData(4, ref isReplaceable);

            // Each part must be a plate or connected member; any other item aborts the whole solve
            // even after earlier parts were added. A plate given at index 1 and also listed here
            // is added twice.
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
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Provide Plate or Connected Member for Part 1");
                    return;
                }
            }

            DA.GetData(5, ref pinLength);

            string name = "";
            DA.GetData(6,ref name);

            // No connection point is passed, and plane may still be Plane.Unset here, in which
            // case the pin grid receives the unset plane together with the positions.
            RhinoPinGrid rhinoPinGrid = new(connectionPoint: null, plane, isReplaceable, ghPin.Value, positions, connectedParts, name, pinLength);
            DA.SetData(0, new GH_IdeaPinGrid(rhinoPinGrid));
        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.bolt_grid_add;

        public override Guid ComponentGuid => new("{C892894E-2A64-4692-9F1B-2689B1976A9E}");
    }
}
