/*
 * Grasshopper component that gathers anchor positions, an optional plate or plane, a bolt
 * assembly, extra connected parts and anchor settings, and outputs one RhinoAnchorGrid wrapped in
 * GH_IdeaAnchorGrid. SolveInstance first settles the base plane. A plate supplies its BasePlane
 * and joins the connected parts, and a plane is used as given. Otherwise the plane is left as
 * Plane.Unset when there are more than two positions. It then requires a bolt assembly, converts
 * each extra part to its IConnectedPart value, reads the remaining settings and flips the plane
 * before building the grid. Every failed check returns before output 0 is set.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using IdeaRS.OpenModel.Parameters;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Interfaces;
using Rhino.Geometry;
using System;
using System.Collections.Generic;
using System.Linq;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomCreateAnchorGrid : GH_Component
    {
        /// <summary>
        /// Enum.GetNames and Enum.GetValues both order their results by value, so entry i of one
        /// array matches entry i of the other. Input 7 uses the pair for its description text and
        /// its named values.
        /// </summary>
        private static readonly string[] ANCHOR_TYPES = Enum.GetNames(typeof(AnchorType));
        private static readonly int[] ANCHOR_TYPES_INDEXES = Enum.GetValues(typeof(AnchorType)).Cast<int>().ToArray();

        /// <summary>
        /// The subcategory string, leading spaces included, matches the other components here, so
        /// Grasshopper places them in one panel.
        /// </summary>
        public IomCreateAnchorGrid()
          : base("Create Anchor Grid (IOM)", "AnchorGrid",
              "Create an IOM Anchor Grid Data which can be Applied to an IOM Connection Data",
              "IDEA StatiCa", "  Open Model Create")
        {
        }

        /// <summary>
        /// Sixth group of the panel, shared with the bolt grid component.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddPointParameter("Positions", "P", "List of Anchor Positions in 3D Space", GH_ParamAccess.list);
            pManager.AddGenericParameter("Plate or Plane", "Pl", "Optional Primary Connection Plate or Plane to Project Positions onto. If no plate or plane is provided the plane will be detected from input Points. If plate is provided, it is automatically added to the connected parts list.", GH_ParamAccess.item);
            pManager.AddGenericParameter("Bolt Assembly", "B", "Bolt Assembly to be assigned to Anchor Grid", GH_ParamAccess.item);
            pManager.AddGenericParameter("Parts Connected", "C", "Additional parts to be connected by the Anchor Grid", GH_ParamAccess.list);
            pManager.AddGenericParameter("Concrete Block", "C", "Concrete Block to be embedded into. NOT IMPLEMENTED. For now A default concrete block will be used.", GH_ParamAccess.item);
            pManager.AddNumberParameter("Anchoring Length", "A", "Anchoring embedment Length", GH_ParamAccess.item, 0.15);
            pManager.AddBooleanParameter("Shear in Thread", "S", "Shear in Thread", GH_ParamAccess.item, true);
            // The integer is not range-checked: SolveInstance casts whatever value arrives
            // straight to AnchorType, and the default 1 is such a raw value.
            pManager.AddIntegerParameter("Anchor Type", "T", Tools.CreateEnumString("Anchor Type", ANCHOR_TYPES, ANCHOR_TYPES_INDEXES), GH_ParamAccess.item, 1);
            // Index 7 is the Anchor Type input registered just above; the names and values go in
            // at matching positions.
            pManager[7].AddNamedValuesFromEnum(ANCHOR_TYPES, ANCHOR_TYPES_INDEXES);
            pManager.AddNumberParameter("Washer Size", "W", "Washer Size, where applicable", GH_ParamAccess.item, 0.075);
            pManager.AddNumberParameter("Hook Length", "H", "Hook Length, where applicable", GH_ParamAccess.item, 1.5);
            pManager.AddNumberParameter("Length", "L", "Anchor Length", GH_ParamAccess.item, 0.05);
            pManager.AddTextParameter("Name", "N", "Name of Anchor Grid", GH_ParamAccess.item, "");

            // Only Plate or Plane, Parts Connected and Concrete Block are optional; the other inputs
            // carry defaults or are needed.
            pManager[1].Optional = pManager[3].Optional = pManager[4].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Anchor Grid", "A", "Open Model Anchor Grid to be added to Connection Data.", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // These starting values only survive when a read fails; the inputs with defaults
            // overwrite them otherwise.
            IGH_Goo plateOrPlane = null;
            bool shearInThread = true;
            int anchorTypeInt = 0;
            double washerSize = 0.0;
            double hookLength = 0.0;
            double anchorLength = 0.0;
            GH_IdeaBoltAssembly bA = null;
            List<Point3d> positions = new();
            List<IConnectedPart> connectedParts = new();
            var length = 0.05;
            string name = "";

            DA.GetDataList(0, positions);
            Plane basePlane = Plane.Unset;
            // With no plate or plane the plane stays Plane.Unset, to be detected from more than 2
            // positions.
            if (DA.GetData(1, ref plateOrPlane) || positions.Count <= 2)
            {
                if (plateOrPlane is GH_IdeaPlate plateP)
                {
                    // A plate gives both the plane and the first connected part, ahead of any
                    // parts from input 3.
                    basePlane = new(plateP.Value.BasePlane);
                    connectedParts.Add(plateP.Value);
                }
                else if (plateOrPlane is GH_Plane ghPlane)
                {
                    basePlane = new(ghPlane.Value);
                }
                else if (positions.Count > 2)
                {
                    // Input 1 held something other than a plate or a plane; with more than 2
                    // positions the grid can still be built on Plane.Unset, so that item is
                    // ignored.
                    basePlane = Plane.Unset;
                }
                else
                {
                    // No plane can be had, so no grid is built.
                    AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Please provide PLATE or PLANE or more than 2 Positions");
                    return;
                }
            }

            // The bolt assembly is required; without it the solve ends with no message of its own
            // and no output.
            if (!DA.GetData(2, ref bA))
                return;

            var connectedPartsList = new List<IGH_ConnectedPart>();

            // A false return means input 3 is empty, which is allowed. Each item must be a plate
            // or a connected member. The first other item stops the whole solve, even if earlier
            // parts were valid, and the message names Part 1 whichever item failed.
            if (DA.GetDataList(3, connectedPartsList))
            {
                foreach (var part in connectedPartsList)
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
            }

            DA.GetData(5, ref anchorLength);
            DA.GetData(6, ref shearInThread);
            DA.GetData(7, ref anchorTypeInt);
            DA.GetData(8, ref washerSize);
            DA.GetData(9, ref hookLength);
            // Input 10 fills length, which is passed last, and is separate from input 5's
            // anchoring length.
            DA.GetData(10, ref length);
            DA.GetData(11, ref name);

            // Plane.Flip swaps the X and Y axes and reverses Z, so the grid is built on a plane
            // whose normal points opposite to the given plane's.
            basePlane.Flip();
            // Washer size, anchoring length, hook length and length are all doubles, so swapping
            // any two of them here compiles silently; keep them in this order.
            var anchorGrid = new RhinoAnchorGrid(null, basePlane, shearInThread, null, (AnchorType)anchorTypeInt, washerSize, anchorLength, hookLength, bA.Value, positions, connectedParts, name, length);
            DA.SetData(0, new GH_IdeaAnchorGrid(anchorGrid));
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
            get { return new Guid("{2FEE3E37-67CF-42D6-95DF-725BDEC0B1E7}"); }
        }
    }
}
