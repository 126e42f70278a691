/*
 * Declares a Grasshopper component that takes one connection plus optional key lists for six
 * result categories: summary, plate, weld, bolt, anchor and concrete block. It outputs the
 * connection along with one result list per category. The work is handed to the GetResultsWorker
 * created in the constructor, so this class only sets the name, icon, identity and parameters.
 */
using VeltaLio.Components.ApiCommon;
using Grasshopper.Kernel;
using System;

namespace VeltaLio.Components.Connection
{
    /// <summary>
    /// Grasshopper component that retrieves results for a connection from the open IDEA StatiCa project.
    /// </summary>
    public class GetResults : AsyncComponent
    {
        /// <summary>
        /// The subcategory string has a leading space, the same as in the raw-results component, so
        /// both components land in the same subcategory.
        /// </summary>
        public GetResults()
          : base("Get Connection Results", "R", "Get Results from the open project", "IDEA StatiCa", " Connection")
        {
            // Initialize ApiCallWorker
            BaseWorker = new GetResultsWorker(this);
        }

        public override GH_Exposure Exposure => GH_Exposure.secondary;

        protected override System.Drawing.Bitmap Icon => Properties.Resources.checkmark_list_get;

        /// <summary>
        /// This GUID must differ from every other component's, because Grasshopper uses it to find
        /// the component in saved files.
        /// </summary>
        public override Guid ComponentGuid => new Guid("7B55BB63-9B99-4B8B-B211-3AFF17827EF4");

        protected override void RegisteAdditionalInputParams(GH_Component.GH_InputParamManager pManager)
        {
            // Only the connection at index 0 is required. Indices 1 to 6 are list-valued key
            // inputs, each of which is made optional below.
            pManager.AddGenericParameter("Connection", "C", "Connection from the project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Summary Names", "K", "Keys of the summary results", GH_ParamAccess.list);
            pManager.AddGenericParameter("Plate Names", "P", "Keys of the plate results", GH_ParamAccess.list);
            pManager.AddGenericParameter("Weld Names", "W", "Keys of the well results", GH_ParamAccess.list);
            pManager.AddGenericParameter("Bolt Names", "B", "Keys of the bolt results", GH_ParamAccess.list);
            pManager.AddGenericParameter("Anchor Names", "A", "Keys of the anchor results", GH_ParamAccess.list);
            pManager.AddGenericParameter("Conc Block Names", "CB", "Keys of the concrete block results",
                GH_ParamAccess.list);

            // Make all optional
            pManager[1].Optional = true; // Summary Names
            pManager[2].Optional = true; // Plate Names
            pManager[3].Optional = true; // Weld Names
            pManager[4].Optional = true; // Bolt Names
            pManager[5].Optional = true; // Anchor Names
            pManager[6].Optional = true; // Conc Block Names
        }

        protected override void RegisterAdditionalOutputParams(GH_Component.GH_OutputParamManager pManager)
        {
            // The connection comes first, then the six categories in the same order as the key
            // inputs, so the key list at input index n lines up with the result list at output
            // index n.
            pManager.AddGenericParameter("Connection", "C", "Connection from the project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Summary Results", "S", "Summary Results", GH_ParamAccess.list);
            pManager.AddGenericParameter("Plate Results", "P", "Plate Results", GH_ParamAccess.list);
            pManager.AddGenericParameter("Weld Results", "W", "Well Results", GH_ParamAccess.list);
            pManager.AddGenericParameter("Bolt Results", "B", "Bolt Results", GH_ParamAccess.list);
            pManager.AddGenericParameter("Anchor Results", "A", "Anchor Results", GH_ParamAccess.list);
            pManager.AddGenericParameter("Conc Block Results", "CB", "Concrete Block Results", GH_ParamAccess.list);
        }
    }
}
