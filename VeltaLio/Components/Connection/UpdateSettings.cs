/*
 * Declares the Grasshopper component that edits connection project settings, with its inputs and
 * outputs handled by UpdateSettingsWorker.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using VeltaLio.Components.ApiCommon;
using System;
using System.Drawing;

namespace VeltaLio.Components.Connection
{
    public class UpdateSettings : AsyncComponent
    {
        public UpdateSettings() : base(
            "Update Connection Settings",
            "US",
            "Update Settings in Project",
            "IDEA StatiCa",
            " Connection")
        {
            BaseWorker = new UpdateSettingsWorker(this);
        }
        /// <summary>
        /// Primary exposure places the component in the first section of its toolbar panel.
        /// </summary>
        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override Bitmap Icon => Properties.Resources.settings_update;

        /// <summary>
        /// Grasshopper finds placed components by this GUID, so it must stay the same for saved
        /// definitions to load this component.
        /// </summary>
        public override Guid ComponentGuid => new Guid("513C7EBD-5E68-4300-B29C-467FF89E9D47");

        /// <summary>
        /// The index order matches UpdateSettingsWorker.GetData: Settings is read as a whole tree,
        /// while Keys and Values are lists paired by position, so the third key gets the third
        /// value.
        /// </summary>
        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Settings", "S", "Settings structure from Get Settings component", GH_ParamAccess.tree);
            pManager.AddGenericParameter("Keys", "K", "Property keys to edit. Input is expected as Strings from component Panel", GH_ParamAccess.list);
            pManager.AddGenericParameter("Values", "V", "Values to set for the properties. Input is expected as Strings from component Panel", GH_ParamAccess.list);
        }

        /// <summary>
        /// Output 1 holds either the tree returned by the API after an update or, when nothing is
        /// sent, the input tree unchanged.
        /// </summary>
        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Project", GH_ParamAccess.item);
            pManager.AddGenericParameter("Settings", "US", "Updated settings structure", GH_ParamAccess.tree);
        }
    }
}
