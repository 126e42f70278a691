/*
 * Creates an empty model result container whose settings are taken from the component inputs. The
 * optional reference model is unwrapped when present and passed as null otherwise. The by-element
 * flag and two integer selectors are read and cast to ResultLocalSystemType and AbsoluteRelative.
 * These values go to the RhinoModelResult constructor, and the result is output as
 * GH_IdeaModelResult goo. The modify component can then add member results to it.
 */
using Grasshopper.Kernel;
using PrideZa.IOM2Rhino;
using IdeaRS.OpenModel.Result;
using System;

namespace PrideZa.Grasshopper
{
    public class IomCreateOpenModelResult : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the IomCreateOpenModelResult class.
        /// </summary>
        public IomCreateOpenModelResult()
          : base("Create Open Model Result (IOM)", "IOMResults", "Construct IOM Model Results From a List of Member or Element Results", "IDEA StatiCa", "  Open Model")
        {

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model Ref (IOM)", "OpenModel", "Reference Open Model for Mapping Member and Load Case References", GH_ParamAccess.item);
            // When true, the flag is passed on to RhinoModelResult as its second argument.
            pManager.AddBooleanParameter("By Element", "E", "Loads are provided at Element Positions not by Member PositionsThis is only relavant if Members are built up by multiple elements", GH_ParamAccess.item, false);
            // The default is Relative, which the description lists as 1. This is why the matching
            // local in SolveInstance starts at 1.
            pManager.AddIntegerParameter("Absolute Pos", "A", "Position of Forces (\r\nAbsolute = 0 \r\nRelative = 1)", GH_ParamAccess.item, (int)AbsoluteRelative.Relative);
            pManager[2].AddNamedValuesFromEnum(typeof(AbsoluteRelative));
            pManager.AddIntegerParameter("Principle", "P", "Principle (0: Local; 1: Global)", GH_ParamAccess.item, (int)ResultLocalSystemType.Local);
            pManager[3].AddNamedValuesFromEnum(typeof(ResultLocalSystemType));
            // Making the model optional lets the component solve with no model connected, in which
            // case om stays null.
            pManager[0].Optional = true;
        }

        public override GH_Exposure Exposure => GH_Exposure.tertiary;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model Result", "R", "Open Model Result (IOM)", GH_ParamAccess.item);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaModel gH_IdeaModel = null;
            DA.GetData(0, ref gH_IdeaModel);
            RhinoModel om = null;
            // The check is needed because the optional model may be absent. Dereferencing a null
            // goo would throw.
            if (gH_IdeaModel != null)
            {
                om = gH_IdeaModel.Value;
            }
            bool iomresult = false;
            int principle = 0;
            // The starting value 1 matches the Relative default, so a failed read gives the same
            // value as an unconnected input.
            int absolute = 1;
            DA.GetData(1, ref iomresult);
            DA.GetData(2, ref absolute);
            DA.GetData(3, ref principle);
            

            // The constructor takes principle before absolute, the reverse of the input order.
            // Both integers are cast without range checks, e.g. principle 1 becomes Global
            // according to the input description.
            RhinoModelResult result = new RhinoModelResult(om, iomresult, (ResultLocalSystemType)principle, (AbsoluteRelative)absolute);

            DA.SetData(0, new GH_IdeaModelResult(result));
        }
        protected override System.Drawing.Bitmap Icon => global::VeltaLio.Properties.Resources.document_iom_result;

        public override Guid ComponentGuid => new Guid("{c2af7988-0717-42de-90de-fed3722911f7}");
    }
}
