/*
 * Grasshopper component that merges member loading results into an existing open model result. It
 * builds a new RhinoModelResult from the incoming one and feeds it every loading result, in list
 * order, through AddOrUpdateMemberLoadingResult. It then outputs the updated model result and the
 * member results it now holds, each wrapped for Grasshopper.
 */
using System;
using System.Collections.Generic;
using GH_IO.Serialization;
using Grasshopper.Kernel;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Result;
using PrideZa.Grasshopper;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino.RhinoObjects.Enums;
using VeltaLio.GHGoo;
using VeltaLio.Properties;
using Rhino.Geometry.Collections;
using Rhino.Runtime;

namespace VeltaLio.Components.OpenModel
{
    public class IomModifyOpenModelResult : GH_Component
    {
        public IomModifyOpenModelResult() : base("Modify Open Model Result (IOM)", "IOMResults", "Construct IOM Model Results From a List of Member or Element Results", "IDEA StatiCa", "   Open Model")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model Result", "Results", "Existing Open Model Result", GH_ParamAccess.item);
            pManager.AddGenericParameter("Member1D Loading Results", "1DResult", "Member 1D Result to Add or Update in Open Model Result", GH_ParamAccess.list);

            // Flattening gathers loading results from every branch into one list, so a single
            // solve applies all of them to the same model result.
            pManager[1].DataMapping = GH_DataMapping.Flatten;

        }
        public override GH_Exposure Exposure { get { return GH_Exposure.tertiary | GH_Exposure.obscure; } }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model Result", "R", "Open Model Result (IOM)", GH_ParamAccess.item);
            pManager.AddGenericParameter("Member 1d Results", "M", "Compiled Member Results. Member results contain results for all Loading", GH_ParamAccess.list);

        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            List<GH_IdeaMember1dLoadingResult> loadings = new List<GH_IdeaMember1dLoadingResult>();
            GH_IdeaModelResult resGoo = null;

            if (DA.GetData(0, ref resGoo))
            {

                // Changes go into this newly built result, which is the one output; the incoming
                // goo's value is not itself passed to the output.
                RhinoModelResult result = new RhinoModelResult(resGoo.Value);

                // If no loading results arrive, neither output is set, so the model result does
                // not pass through unchanged.
                if (DA.GetDataList(1, loadings))
                {
                    // Results are applied in input order, so when two address the same entry, the
                    // later one is applied last.
                    foreach (var loadingGoo in loadings)
                        result.AddOrUpdateMemberLoadingResult(loadingGoo.Value);

                    DA.SetData(0, new GH_IdeaModelResult(result));
                    DA.SetDataList(1, result.GetMemberResults().ConvertAll(x=> new GH_IdeaMember1dResult(x) ));
                }
            }



        }
        protected override System.Drawing.Bitmap Icon => 
            Resources.checkmark_list_modify;

        public override Guid ComponentGuid => new Guid("{cc4aa0f9-c9fe-46e3-887e-67465b7727c7}");
    }

}
