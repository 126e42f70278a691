/*
 * Takes an Open Model from the first input and wraps its value in a new RhinoModel. It then
 * applies each optional list to that RhinoModel in a fixed order: points, members, load cases,
 * load combinations, connection points, reinforced cross-sections and check members. Each list is
 * read with GetDataList, so a list that is not connected stays empty and its loop does nothing.
 * Connection points are looked up by name in the incoming model and are either created or updated.
 * The result goes out as a new GH_IdeaModel on the single output, and nothing is output when no
 * model arrives.
 */
using Grasshopper.Kernel;
using IdeaRS.OpenModel.Model;
using PrideZa.IOM2Rhino;
using PrideZa.IOM2Rhino.OpenModelRS;
using VeltaLio.GHGoo;
using VeltaLio.Properties;
using System;
using System.Collections.Generic;
using System.Drawing;
using IdeaRS.OpenModel;
using IdeaRS.OpenModel.Connection;
using IdeaRS.OpenModel.Geometry3D;
using IdeaRS.OpenModel.Loading;
using PrideZa.IOM2Rhino.RhinoObjects;
using PrideZa.IOM2Rhino.RhinoObjects.RCS;

namespace VeltaLio.Components.OpenModel
{
    /// <summary>
    /// Applies points, members, load cases, combinations, connection points, reinforced sections
    /// and check members to a copy wrapped in RhinoModel.
    /// </summary>
    public class IomModelModify : GH_Component
    {
        public IomModelModify() : base("Modify Open Model (IOM)", "ModelModify", "Modify an Open Model",
            "IDEA StatiCa", "   Open Model")
        {
        }

        protected override void RegisterInputParams(GH_InputParamManager pManager)
        {
            // Index 0 is the only required input, and SolveInstance stops early when it is
            // missing.
            pManager.AddGenericParameter("Open Model", "M", "Open Model to Modify", GH_ParamAccess.item);
            pManager.AddGenericParameter("Point3Ds", "Pts",
                "[Optional] Points to include in the model",
                GH_ParamAccess.list);
            pManager.AddGenericParameter("Member1Ds", "Ms", "[Optional] Members to Update in the Model",
                GH_ParamAccess.list);
            pManager.AddGenericParameter("Load Cases", "Ls", "[Optional] Load Cases to Add or Update in the Model",
                GH_ParamAccess.list);
            pManager.AddGenericParameter("Load Combinations", "C",
                "[Optional] Load Combinations to Add or Update in the Model", GH_ParamAccess.list);
            pManager.AddGenericParameter("Connection Points", "CP", "[Optional] Connection Points to Add or Modify",
                GH_ParamAccess.list);
            pManager.AddGenericParameter("Reinforced Cross-Sections", "RCS",
                "[Optional] Reinforced Cross-Sections to Add or Update",
                GH_ParamAccess.list);
            pManager.AddGenericParameter("Check Members", "CM", "[Optional] RCS Check Members to Add or Update",
                GH_ParamAccess.list);
            // Every input but the model is optional, so any subset of lists can be connected.
            pManager[1].Optional = pManager[2].Optional = pManager[3].Optional = pManager[4].Optional =
                pManager[5].Optional = true;
            // Indices 6 and 7 are the reinforced cross-section and check member lists, marked
            // optional like indices 1 to 5.
            pManager[6].Optional = pManager[7].Optional = true;
        }

        protected override void RegisterOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Open Model", "M", "Modified Open Model", GH_ParamAccess.item);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            GH_IdeaModel goomModel = null;
            // Returning here leaves the output empty and builds no RhinoModel.
            if (!DA.GetData(0, ref goomModel))
                return;
            // Every update below goes to this RhinoModel, but the connection point lookup further
            // down still reads goomModel.Value.
            var model = new RhinoModel(goomModel.Value);

            var inputPoints = new List<GH_IdeaPoint>();
            var inputMembers = new List<GH_IdeaMember1d>();
            var inputLoadCases = new List<GH_IdeaLoadCase>();
            var inputLoadCombs = new List<GH_IdeaLoadCombination>();
            var inputConnPoints = new List<GH_IdeaConnectionPoint>();
            // These two lists hold Rhino objects directly, not goo wrappers, so entries that fail
            // conversion come in as null and are skipped below.
            var inputRCS = new List<RhinoReinforcedCrossSection>();
            var inputCheckMembers = new List<RhinoCheckMember>();

            // The indices follow the registration order, from 1 for points up to 7 for check
            // members.
            DA.GetDataList(1, inputPoints);
            DA.GetDataList(2, inputMembers);
            DA.GetDataList(3, inputLoadCases);
            DA.GetDataList(4, inputLoadCombs);
            DA.GetDataList(5, inputConnPoints);
            DA.GetDataList(6, inputRCS);
            DA.GetDataList(7, inputCheckMembers);

            // Modify a Model
            foreach (var point in inputPoints)
            {
                // Each loop makes one RhinoModel call per entry in list order, so when two entries
                // are alike the later one is applied last.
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
                // The name is checked on the incoming model, not on the RhinoModel being changed;
                // an unknown name goes to GetConnectionPoint and a known one to
                // UpdateConnectionPoint.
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

            foreach (var rcs in inputRCS)
            {
                // Null entries are skipped so a single empty item does not stop the rest of the
                // list.
                if (rcs == null)
                    continue;

                // These entries are RhinoReinforcedCrossSection objects, so they are passed as
                // they are, without reading a goo Value.
                model.UpdateReinforcedCrossSection(rcs);
            }

            foreach (var checkMember in inputCheckMembers)
            {
                if (checkMember == null)
                    continue;

                model.UpdateCheckMember(checkMember);
            }

            // The wrapped RhinoModel carries every change applied above.
            DA.SetData(0, new GH_IdeaModel(model));
        }

        /// <summary>
        /// Secondary exposure puts this component in a separate group from the inspection
        /// components, which are quarternary and also obscure.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override Bitmap Icon => Resources.document_iom_edit;
        /// <summary>
        /// Grasshopper finds this component in saved definitions by this GUID, so changing it
        /// breaks existing files that use it.
        /// </summary>
        public override Guid ComponentGuid => new("A2960CE2-CDF3-4AF5-81DB-7A3E61BA7AC8");
    }
}
