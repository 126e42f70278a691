/*
 * Grasshopper component that takes a mapping file path, a template name, member group identifiers
 * and member ids, and passes them to TemplateMapper.MapDetails. It outputs the returned detail
 * strings as a list and the returned id groups as a tree with one branch per detail. Missing
 * inputs, a bad path, null results, mismatched counts or a thrown exception add a runtime message
 * and return before any output is set. An empty template name skips mapping and sets empty
 * outputs.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Data;
using Grasshopper.Kernel.Types;
using VeltaLio.Properties;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using TemplateMapping;

namespace VeltaLio.Components
{
    public class GH_TemplateMapperResolve : GH_Component
    {
        public GH_TemplateMapperResolve() : base("Template Mapper", "TemplateMapper", "Maps member identifiers to Tekla details using a template definition. NOTE: Component is apart of a POC to link Tekla Macros with IDEA parametric templates.", "IDEA StatiCa", "Tools")
        {
        }

        /// <summary>
        /// Input order fixes the indices SolveInstance reads: 0 is the file path, 1 the template
        /// name, 2 the group identifiers and 3 the member ids.
        /// </summary>
        protected override void RegisterInputParams(GH_Component.GH_InputParamManager pManager)
        {
            pManager.AddTextParameter("Mapping File path", "J", "Path to the template connectivity mapping JSON file", GH_ParamAccess.item);
            pManager.AddTextParameter("Template Name", "T", "IDEA Template Name to be used in a particular connection point.", GH_ParamAccess.item);
            pManager.AddTextParameter("Member Group", "Ident", "Group identifiers for each member", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Member Ids", "IDs", "Member IDs", GH_ParamAccess.list);
        }

        protected override void RegisterOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            pManager.AddTextParameter("Details", "D", "Resolved Tekla detail identifiers", GH_ParamAccess.list);
            pManager.AddIntegerParameter("Member Ids", "M", "Groups of member IDs split per detail", GH_ParamAccess.tree);
        }

        protected override void SolveInstance(IGH_DataAccess DA)
        {
            // Declare variables to store inputs and outputs.
            string mappingFile = null;
            string templateName = null;
            List<string> partsIdentifiers = new List<string>();
            List<int> memberIds = new List<int>();

            // If any input fails to arrive, the solve stops silently with no message and no
            // output.
            if (!DA.GetData(0, ref mappingFile)) {
                return;
            }
            if (!DA.GetData(1, ref templateName)) {
                return;
            }
            if (!DA.GetDataList(2, partsIdentifiers)) {
                return;
            }
            if (!DA.GetDataList(3, memberIds)) {
                return;
            }
            // GetData can still succeed with an empty string, so this catches a blank path.
            if (string.IsNullOrEmpty(mappingFile)) {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Mapping file path is missing.");
                return;
            }
            if (!File.Exists(mappingFile)) {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Mapping file not found at: " + mappingFile);
                return;
            }

            List<string> resolvedDetails = new List<string>();
            List<List<int>> detailsMemberIds = new List<List<int>>();

            // The target path of output 0 in the current iteration is the root under which every
            // detail branch is built.
            GH_Path currentPath = DA.ParameterTargetPath(0);
            GH_Structure<GH_Integer> memberIdsStructure = new GH_Structure<GH_Integer>();

            try {
                TemplateMapper mapper = new TemplateMapper(mappingFile);
                // When no template name is given, no mapping runs: the tree gets one empty branch
                // at the current path and the details list stays empty.
                if (string.IsNullOrEmpty(templateName)) {
                    GH_Path currentMembersPath = new GH_Path(currentPath);
                    memberIdsStructure.EnsurePath(currentMembersPath);
                } else {
                    (List<string> returnedDetails, List<List<int>> returnedIdGroups) = mapper.MapDetails(templateName, memberIds, partsIdentifiers);

                    resolvedDetails = returnedDetails;
                    detailsMemberIds = returnedIdGroups;

                    // Null lists return after an error, so neither output is set.
                    if (resolvedDetails == null || detailsMemberIds == null) {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Error, "Mapping result is incomplete (null lists returned).");
                        GH_Path currentMembersPath = new GH_Path(currentPath);
                        memberIdsStructure.EnsurePath(currentMembersPath);
                        return;
                    }

                    // The loop below pairs group i with detail i, so unequal counts stop the solve
                    // here with a warning.
                    if (resolvedDetails.Count != detailsMemberIds.Count) {
                        this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning,
                            "Mismatch between number of Details and number of Member ID groups.");
                        return;
                    }
                }
            }
            catch (Exception ex) {
                this.AddRuntimeMessage(GH_RuntimeMessageLevel.Warning, "Error during mapping: " + ex.Message);
                return;
            }

            // For example, with groups [[3,5],[7]] under {0;0}, ids 3 and 5 go to {0;0;0} and 7
            // goes to {0;0;1}.
            for (int branchIndex = 0; branchIndex < detailsMemberIds.Count; branchIndex++) {
                GH_Path branchPath = new GH_Path(currentPath); // +p = {0;0}
                branchPath = branchPath.AppendElement(branchIndex); // +i = {0;0;i}

                List<int> groupIds = detailsMemberIds[branchIndex];
                if (groupIds != null) {
                    foreach (int id in groupIds) {
                        memberIdsStructure.Append(new GH_Integer(id), branchPath);
                    }
                } else {
                    // A null group still gets an empty branch so the branch count keeps matching
                    // the details count.
                    memberIdsStructure.EnsurePath(branchPath);
                }
            }


            DA.SetDataList(0, resolvedDetails);
            DA.SetDataTree(1, memberIdsStructure);
        }

        protected override System.Drawing.Bitmap Icon
        {
            get
            {
                // Reuse the same icon as ParameterMapperComponent for simplicity
                return Resources.braces_get;
            }
        }

        /// <summary>
        /// Grasshopper identifies saved component instances by this Guid, so changing it breaks
        /// existing definitions.
        /// </summary>
        public override Guid ComponentGuid => new Guid("{28cf8942-7cab-40b1-b8ab-3fd50c0c4129}");
    }
}
