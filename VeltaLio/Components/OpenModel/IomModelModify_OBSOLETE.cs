/*
 * Wraps the incoming Open Model in a RhinoModel and applies the optional lists of points, members,
 * load cases, load combinations and connection points to it, in that order. The result is output
 * as a new GH_IdeaModel. Each list goes through its own Update method on the RhinoModel, except
 * connection points. Those are either created or updated, depending on whether one with the same
 * name already exists in the input model. The Obsolete attribute and hidden exposure remove it
 * from the toolbar, but definitions that already contain it can still load it.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Grasshopper.Kernel;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Connection;
using IdeaRS.OpenModel.Geometry3D;
using IdeaRS.OpenModel.Loading;
using IdeaRS.OpenModel.Model;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.OpenModelRS;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino.RhinoObjects.RCS;
using VeltaLio.GHGoo;

namespace VeltaLio.Components.OpenModel
{
    [Obsolete("This component is obsolete. Please use 'IomModelModify' instead.")]
    public class IomModelModify_OBSOLETE : GH_Component
    {
        public IomModelModify_OBSOLETE() : base("Modify Open Model (IOM)", "ModelModify", "Modify an Open Model",
            "IDEA StatiCa", "   Open Model")
        {
        }

        /// <summary>
        /// Hidden exposure keeps the component out of the toolbar, and the Obsolete attribute
        /// points users to IomModelModify.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.hidden;

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model", "M", "Open Model to Modify", GH_ParamAccess.item);
            pManager.AddGenericParameter("Point3Ds", "Pts",
                "[Optional] Points to include in the model. Use this if you want to ensure same point numbering as your base application model.",
                GH_ParamAccess.list);
            pManager.AddGenericParameter("Member1Ds", "Ms", "Members to Update in the Model",
                GH_ParamAccess.list);
            pManager.AddGenericParameter("Load Cases", "Ls", "Load Cases to Add or Update in the Model",
                GH_ParamAccess.list);
            pManager.AddGenericParameter("Load Combinations", "C",
                "Load Combinations to Add or Update in the Model", GH_ParamAccess.list);
            pManager.AddGenericParameter("Connection Points", "CP", "Connection Points to Add or Modify",
                GH_ParamAccess.list);
            // Every input after the model is optional. An unconnected input leaves its list empty,
            // so its loop below does nothing.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional = pManager[5].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model", "M", "Modified Open Model", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaModel goomModel = null;
            DA.GetData(0, ref goomModel);
            // All updates below go to this RhinoModel, which is what gets output. goomModel.Value
            // is read again only for the connection point lookup.
            var model = new RhinoModel(goomModel.Value);

            var inputPoints = new List<GH_IdeaPoint>();
            var inputConnPoints = new List<GH_IdeaConnectionPoint>();
            var inputMembers = new List<GH_IdeaMember1d>();
            var inputLoadCases = new List<GH_IdeaLoadCase>();
            var inputLoadCombs = new List<GH_IdeaLoadCombination>();

            DA.GetDataList(1, inputPoints);
            DA.GetDataList(2, inputMembers);
            DA.GetDataList(3, inputLoadCases);
            DA.GetDataList(4, inputLoadCombs);
            DA.GetDataList(5, inputConnPoints);

            // Modify a Model
            foreach (var point in inputPoints)
            {
                model.UpdatePoint(point.Value);
            }

            foreach (var mem in inputMembers)
            {
                model.UpdateMember(mem.Value);
            }

            foreach (var lc in inputLoadCases)
            {
                model.UpdateLoadCase(lc.Value);
            }

            foreach (var lc in inputLoadCombs)
            {
                model.UpdateLoadCombination(lc.Value);
            }

            foreach (var cp in inputConnPoints)
            {
                // if point does not exist then we cannot update it
                bool connectionPointExist = goomModel.Value.DoesConnectionPointExist(cp.Value.Name);
                // Existence is decided by Name alone, and it is checked against the input model's
                // value rather than against model.
                if (!connectionPointExist)
                {
                    // create a new one
                    model.GetConnectionPoint(cp.Value);
                }
                else
                {
                    model.UpdateConnectionPoint(cp.Value);
                }
            }

            // A new goo wraps the modified RhinoModel for output.
            DA.SetData(0, new GH_IdeaModel(model));
        }

        protected override Bitmap Icon => Properties.Resources.document_iom_edit;
        /// <summary>
        /// Saved definitions find this component by this GUID, so it must stay fixed.
        /// </summary>
        public override Guid ComponentGuid => new("{37A82E43-21DC-4E11-8CC8-1E05D4022EE2}");
    }
}
