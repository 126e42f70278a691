/*
 * Assembles a load combination from a name, a list of combination item goo and a description, and
 * outputs it as GH_IdeaLoadCombination. SolveInstance requires the item list before anything is
 * built. Each GH_IdeaLoadCombinationItem is unwrapped to its Value, and the resulting list is
 * handed to the RhinoLoadCombination constructor with id argument 0.
 */
using Grasshopper.Kernel;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using PrideZa.IOM2Rhino;
using IdeaRS.OpenModel.Loading;
using System;
using System.Collections.Generic;
using System.Drawing;

namespace PrideZa.Grasshopper
{
    public class IomCreateLoadCombination : GH_Component
    {
        public IomCreateLoadCombination()
          : base("Create Load Combination (IOM)", "IOM Load Combination", "Create a Load Group. Load Groups can be used to Generate Enveloped Load Combinations", "IDEA StatiCa", "  Open Model Create")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Load Combination", GH_ParamAccess.item);
            pManager.AddGenericParameter("Combination Items", "I", "Load Load Combination Items", GH_ParamAccess.list);
            pManager.AddTextParameter("Description", "D", "Load Case Description", GH_ParamAccess.item, "");
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Load Combination", "LC", "Open Model Load Combination", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            string description = "";
            List<GH_IdeaLoadCombinationItem> items = new List<GH_IdeaLoadCombinationItem>();

            // The success of this read is not checked, so a missing name still lets the
            // combination be built, with name left as "".
            DA.GetData(0, ref name);

            // Nothing is output unless the item list is read. An unconnected item input leaves the
            // output empty.
            if(DA.GetDataList(1, items))
            {
                DA.GetData(2, ref description);
                // ConvertAll unwraps each goo in input order, so item order in the combination
                // follows the wire order. The 0 is passed as the first constructor argument.
                RhinoLoadCombination load = new RhinoLoadCombination(0, name, items.ConvertAll(x => x.Value), description);
                DA.SetData(0, new GH_IdeaLoadCombination(load));
            }
        }

        protected override System.Drawing.Bitmap Icon => global::VeltaLio.Properties.Resources.suma_add;

        public override Guid ComponentGuid => new Guid("{aeb7cabc-5845-4840-9e8c-fcb318ae4a5f}");
    }
}
