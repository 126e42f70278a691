/*
 * Builds one load case from user inputs and outputs it as GH_IdeaLoadCase goo. SolveInstance runs
 * only when a name arrives. It then reads the load group goo, three integer selectors and a
 * description. The integers are cast straight to LoadCaseType, LoadCaseSubType and VariableType
 * and passed with the group's Value into the RhinoLoadCase constructor. The load group normally
 * comes from the load group component's GH_IdeaLoadGroup output, since the input is read as that
 * goo type.
 */
using Grasshopper.Kernel;
using PrideZa.IOM2Rhino.RhinoObjects;
using VeltaLio.GHGoo;
using PrideZa.IOM2Rhino;
using IdeaRS.OpenModel.Loading;
using System;
using System.Drawing;
using IdeaRS.OpenModel;
using Rhino.Geometry;

namespace PrideZa.Grasshopper
{
    public class IomCreateLoadCase : GH_Component
    {
        public IomCreateLoadCase()
          : base("Create Load Case (IOM)", "LoadCase", "Create a Load Case.", "IDEA StatiCa", "  Open Model Create")
        {
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Name", "N", "Name of Load Group", GH_ParamAccess.item);
            pManager.AddGenericParameter("Load Group", "G", "Load Group Associated with Load Case", GH_ParamAccess.item);
            // The default is the integer of PermanentSelfWeight. The newline-separated list in the
            // description mirrors the enum, so an input of 4 is cast to Wind in SolveInstance.
            pManager.AddIntegerParameter("Load Case Type", "T", "Load Case Type (Integer)\r\nPermanentSelfWeight = 0\r\nPermanent = 1\r\nImpact = 2\r\nSeismic = 3\r\nWind = 4\r\nSnowDinamic = 5\r\nTemporary = 6", GH_ParamAccess.item, (int)LoadCaseType.PermanentSelfWeight);
            pManager[2].AddNamedValuesFromEnum(typeof(IdeaRS.OpenModel.Loading.LoadCaseType));
            // The subtype defaults to Enveloped, which the description lists as 9.
            pManager.AddIntegerParameter("Load Case Sub Type", "ST", "Load Case SubType (Integer)\r\nStatic = 0\r\nAccidental = 1\r\nModal = 2\r\nSeismic = 3\r\nDirectSpectrum = 4\r\nModalSpectrum = 5\r\nRollingLoad = 6\r\nResponseSpectrumAnalysis = 7\r\nTimeHistoryAnalysis = 8\r\nEnveloped = 9\r\nEnvelopedLoadCombinationSet = 10\r\nLinearLoadCombinationSet = 11\r\nCreatedFromCombination = 12", GH_ParamAccess.item, (int)LoadCaseSubType.Enveloped);
            pManager[3].AddNamedValuesFromEnum(typeof(IdeaRS.OpenModel.Loading.LoadCaseSubType));
            // The variable type defaults to Primary, which the description lists as 0.
            pManager.AddIntegerParameter("Load Case Variable Type", "VT", "Load Case Variable Type (0: Primary, 1: Variable)", GH_ParamAccess.item, (int)VariableType.Primary);
            pManager[4].AddNamedValuesFromEnum(typeof(IdeaRS.OpenModel.Loading.VariableType));
            // Defaults to an empty string, so the description read always has a value to pass on.
            pManager.AddTextParameter("Description", "D", "Load Case Description", GH_ParamAccess.item, "");

        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Load Case", "R", "Open Model Load Case", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            string name = "";
            GH_IdeaLoadGroup grp = null;

            // The name has no default, so an unconnected name input leaves the output empty for
            // this solve.
            if(DA.GetData(0, ref name))
            {
                DA.GetData(1, ref grp);
                // These locals only matter if a read below fails. Each input has its own default,
                // so connected or not, they are normally overwritten.
                int type = 0;
                int subtype = 0;
                int variabletype = 0;
                string description = "";

                DA.GetData(2, ref type);
                DA.GetData(3, ref subtype);
                DA.GetData(4, ref variabletype);
                DA.GetData(5, ref description);

                // Passes 0 as the first constructor argument and the group's unwrapped Value. The
                // integer inputs become enum values by a direct cast, in the constructor's order:
                // type, subtype, variable type.
                RhinoLoadCase lc = new RhinoLoadCase(0, name, grp.Value, (LoadCaseType)type, (LoadCaseSubType)subtype, (VariableType)variabletype, description);

                DA.SetData(0, new GH_IdeaLoadCase(lc));
            }
        }
        protected override System.Drawing.Bitmap Icon => global::VeltaLio.Properties.Resources.load_add;

        public override Guid ComponentGuid => new Guid("{02e81738-268b-4f07-89e6-e4842fd5314c}");
    }
}
