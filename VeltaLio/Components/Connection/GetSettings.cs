/*
 * Declares a Grasshopper component that takes an open connection project and an optional search
 * text, and outputs the project again with its settings as a data tree. The work is done by the
 * worker assigned in the constructor. This class only defines the parameters, the icon and the
 * ribbon placement.
 */
using Grasshopper.Kernel;
using Newtonsoft.Json;
using PrideZa.Plugin;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using System;
using PrideZa.ConnectionApi;
using System.Linq;
using PrideZa.Grasshopper;
using Grasshopper.Kernel.Data;
using PrideZa.PluginLogger;

namespace VeltaLio.Components.Connection
{
    public class GetSettings : AsyncComponent
    {

        public GetSettings() : base("Get Connection Settings", "GS", "Get Settings from the open project", "IDEA StatiCa", " Connection")
        {
            BaseWorker = new GetSettingsWorker(this);
        }


        public override GH_Exposure Exposure => GH_Exposure.primary;

        protected override System.Drawing.Bitmap Icon =>
            VeltaLio.Properties.Resources.settings_get;

        public override Guid ComponentGuid => new Guid("18B38F06-BCD4-4E70-8207-384FAE88537D");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Open project", GH_ParamAccess.item);
            // The search text defaults to an empty string, and the next line marks index 1
            // optional, so the component still runs when nothing is wired to Search.
            pManager.AddTextParameter("Search", "S", "Optional parameter to search keywords in settings", GH_ParamAccess.item, "");
            pManager[1].Optional = true;
        }

        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Project", "P", "Open project", GH_ParamAccess.item);

            pManager.AddGenericParameter("Settings", "S", "Settings from the project as GH_Structure", GH_ParamAccess.tree);
        }
    }
}
