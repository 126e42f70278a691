/*
 * Creates a load group from a name, two enum selectors and four numeric factors, and outputs it as
 * GH_IdeaLoadGroup goo. It is the usual source of the group consumed by the load case component.
 * Every read's result is ignored and the group is always built. Inputs that are missing keep the
 * local defaults, which match the registered defaults.
 */
using Grasshopper.Kernel;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using PrideZa.IOM2Rhino;
using IdeaRS.OpenModel.Loading;
using System;
using System.Drawing;

namespace PrideZa.Grasshopper
{
    public class IomCreateLoadGroup : GH_Component
    {
        public IomCreateLoadGroup()
          : base("Create Load Group (IOM)", "LoadGroup", "Create a Load Group. Load Groups can be used to Generate Enveloped Load Combinations", "IDEA StatiCa", "  Open Model Create")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Load Group", GH_ParamAccess.item);
            // The relation defaults to And, listed as 0 in the description. The integer is later
            // cast straight to Relation.
            pManager.AddIntegerParameter("Relation", "R", "Load Group Integer Relation. \r\n 0 - And. All loads in group must happpen simulatously. \r\n 1 - Or. The loads cannot happen at the same time.", GH_ParamAccess.item, (int)IdeaRS.OpenModel.Loading.Relation.And);
            pManager[1].AddNamedValuesFromEnum(typeof(IdeaRS.OpenModel.Loading.Relation));
            // The group type defaults to Permanent, listed as 0 in the description.
            pManager.AddIntegerParameter("GroupType", "T", "Load Group Integer Type. \r\n 0 - Permanent \r\n 1 - TemporaryComplementary \r\n 2 - TemporaryDominant ", GH_ParamAccess.item, (int)LoadGroupType.Permanent);
            pManager[2].AddNamedValuesFromEnum(typeof(IdeaRS.OpenModel.Loading.LoadGroupType));
            // The four factor inputs each default to 1. SolveInstance reads them by index 3 to 6
            // in this registration order.
            pManager.AddNumberParameter("GammaQ", "Q", "GammaQ", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("Dzeta", "Dz", "Dzeta", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("GammaGInf", "GInf", "GammaQ", GH_ParamAccess.item, 1);
            pManager.AddNumberParameter("GammaGSup", "GSup", "GammaQ", GH_ParamAccess.item, 1);
            
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Load Group", "G", "Created Load Group (IOM)", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            int relation = 0;
            int type = 0;
            // These starting values of 1 match the registered defaults, so a failed read yields
            // the same factor as an unconnected input.
            double q = 1;
            double d = 1;
            double ginf = 1;
            double gsup = 1;

            // An unconnected name is not treated as an error. The group is created with name "".
            DA.GetData(0, ref name);
            DA.GetData(1, ref relation);
            DA.GetData(2, ref type);
            DA.GetData(3, ref q);
            DA.GetData(4, ref d);
            DA.GetData(5, ref ginf);
            DA.GetData(6, ref gsup);

            // The factors are positional, so their order q, d, ginf, gsup must stay in line with
            // the constructor. Swapping reads here would silently swap factors. 0 is passed as the
            // first argument.
            RhinoLoadGroup loadGroup = new RhinoLoadGroup(0, name, (Relation)relation, (LoadGroupType)type, q, d, ginf, gsup);

            DA.SetData(0, new GH_IdeaLoadGroup(loadGroup));
        }

        protected override System.Drawing.Bitmap Icon => global::VeltaLio.Properties.Resources.braces_load_add;

        public override Guid ComponentGuid => new Guid("{7e19f9de-7e0b-42c8-8c7f-5c1e3c757ec0}");
    }
}
