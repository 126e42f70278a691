/*
 * Adds or updates member loading results in an existing model result. The input result's Value is
 * passed to a RhinoModelResult constructor, giving the instance that is changed here. Each
 * GH_IdeaMember1dLoadingResult's Value goes through AddOrUpdateMemberLoadingResult in list order.
 * The updated result and its member results, wrapped as GH_IdeaMember1dResult, are then output.
 */
using Grasshopper.Kernel;
using PrideZa.IOM2Rhino;
using IdeaRS.OpenModel.Result;
using System;
using System.Collections.Generic;

namespace PrideZa.Grasshopper
{
    public class IomModifyOpenModelResult : GH_Component
    {
        /// <summary>
        /// Initializes a new instance of the IomModifyOpenModelResult class.
        /// </summary>
        public IomModifyOpenModelResult()
          : base("Modify Open Model Result (IOM)", "IOMResults", "Construct IOM Model Results From a List of Member or Element Results", "IDEA StatiCa", "  Open Model")
        {

        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model Result", "Results", "Existing Open Model Result", GH_ParamAccess.item);
            pManager.AddGenericParameter("Member1D Loading Results", "1DResult", "Member 1D Result to Add or Update in Open Model Result", GH_ParamAccess.list);
            // Flatten merges every branch of an incoming tree into one list, so all loading
            // results reach a single SolveInstance call.
            pManager[1].DataMapping = GH_DataMapping.Flatten;
        }

        /// <summary>
        /// Combining tertiary with obscure keeps the component in the tertiary group but marks it
        /// as obscure.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.tertiary | GH_Exposure.obscure;

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model Result", "R", "Open Model Result (IOM)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Member 1d Results", "M", "Compiled Member Results. Member results contain results for all Loading", GH_ParamAccess.list);
        }

        /// <summary>
        /// This is the method that actually does the work.
        /// </summary>
        /// <param name="DA">The DA object is used to retrieve from inputs and store in outputs.</param>
        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_IdeaMember1dLoadingResult> members = new List<GH_IdeaMember1dLoadingResult>();
            GH_IdeaModelResult gH_IdeaModelResult = null;

            if (DA.GetData(0, ref gH_IdeaModelResult))
            {
                // The component works on this newly constructed instance, and the wrapper for the
                // updated result is created from it below.
                RhinoModelResult result = new RhinoModelResult(gH_IdeaModelResult.Value);

                // Both outputs are set only when the loading result list is read. With a model
                // result but no list, neither output is set.
                if(DA.GetDataList(1, members))
                {
                    foreach(GH_IdeaMember1dLoadingResult mem in members)
                    {
                        // Entries are applied one at a time in flattened list order.
                        result.AddOrUpdateMemberLoadingResult(mem.Value);
                    }

                    DA.SetData(0, new GH_IdeaModelResult(result));
                    // GetMemberResults is read after all updates, so this list reflects every
                    // entry added above.
                    DA.SetDataList(1, result.GetMemberResults().ConvertAll(x => new GH_IdeaMember1dResult(x)));
                }
            }
        }
        protected override System.Drawing.Bitmap Icon => global::VeltaLio.Properties.Resources.checkmark_list_modify;

        public override Guid ComponentGuid => new Guid("{cc4aa0f9-c9fe-46e3-887e-67465b7727c7}");
    }
}
