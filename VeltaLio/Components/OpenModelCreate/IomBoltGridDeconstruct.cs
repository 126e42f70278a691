/*
 * Unpacks a bolt grid wrapper into six separate outputs: positions, base plane, bolt assembly,
 * connected parts, length and name. The component reads one item from input 0 and writes its
 * fields to outputs in the same order they were registered. Connected parts go through a type
 * switch so each one is re-wrapped in the goo type that matches its runtime class. When no grid
 * arrives, nothing is written and every output stays empty.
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
using PrideZa.IOM2Rhino.Interfaces;
using PrideZa.IOM2Rhino;
using Rhino;

namespace VeltaLio.Components.OpenModelCreate
{
    public class IomBoltGridDeconstruct : GH_Component
    {
        public IomBoltGridDeconstruct() : base("Deconstruct Bolt Grid (IOM)", "BoltGridDec", "Deconstruct Bolt Grid Data", "IDEA StatiCa", "  Open Model Create") { }
        public override GH_Exposure Exposure => GH_Exposure.quinary;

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
            GH_IdeaBoltGrid grid = null;
            // Filled inside the loop and sent out in one call once every part has been examined.
            List< IGH_ConnectedPart > connectedParts = new List<IGH_ConnectedPart>();
            // GetData returns false when the input is empty or cannot be cast to a bolt grid goo.
            // In that case the whole block is skipped.
            if (DA.GetData(0, ref grid))
            {
                DA.SetDataList(0, grid.Value.Positions);
                DA.SetData(1, grid.Value.BasePlane);
                // The raw assembly is wrapped so downstream components receive the same goo type
                // that an assembly input expects.
                DA.SetData(2, new GH_IdeaBoltAssembly(grid.Value.BoltAssembly));
                // Only plates and connected members are recognised. Any other part type is skipped
                // without a message. The output keeps the order of the grid's list, minus the
                // skipped entries.
                foreach(IConnectedPart conectedPart in grid.Value.ConnectedParts)
                {
                    // Plate is tested first, so an object that also matches the member test is
                    // output as a plate.
                    if(conectedPart is RhinoPlate plate)
                    {
                        connectedParts.Add(new GH_IdeaPlate(plate));
                    }
                    else if(conectedPart is RhinoConnectedMember member)
                    {
                        connectedParts.Add(new GH_IdeaConnectedMember(member));
                    }
                }
                DA.SetDataList(3, connectedParts);
                DA.SetData(4, grid.Value.Length);
                DA.SetData(5, grid.Value.Name);
            }

        }

        protected override System.Drawing.Bitmap Icon => Properties.Resources.bolt_grid_deconstruct;
        public override Guid ComponentGuid => new Guid("{fac7612b-f405-4981-98d2-17d9b566306a}");
    }
}
