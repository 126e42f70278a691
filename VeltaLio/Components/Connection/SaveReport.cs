/*
 * Generates a PDF or Word report for one connection through the Connection API, saves it to a
 * file, and outputs the connection and the report path. The report type arrives as an integer
 * chosen from the enum's named values, and the worker casts it to ConnReportType. When no path is
 * given, ExecuteApiCall builds one in the Grasshopper file's directory, picking the extension from
 * the report type. It then checks that the extension suits the type before calling the PDF or Word
 * save method.
 */
using Grasshopper.Kernel;
using Grasshopper.Kernel.Types;
using PrideZa.Api.Connection.Model;
using PrideZa.ConnectionApi;
using PrideZa.Grasshopper;
using PrideZa.Plugin;
using VeltaLio.Components.ApiCommon;
using VeltaLio.GHGoo;
using VeltaLio.GHGoo.Tools;
using System;
using System.Linq;
using System.Threading.Tasks;

namespace VeltaLio.Components.Connection
{
    public class SaveReport : AsyncComponent
    {

        /// <summary>
        /// Names and numeric values come from the same enum in declaration order, so position i in
        /// both arrays describes the same report type. The input's description and its named values
        /// rely on that pairing.
        /// </summary>
        private static readonly string[] REPORT_TYPES = Enum.GetNames(typeof(ConnReportType));
        private static readonly int[] REPORT_TYPES_INDEXES = Enum.GetValues(typeof(ConnReportType)).Cast<int>().ToArray();

        public SaveReport() : base("Save Report", "GR", "Generate and Save Report for the Connection", "IDEA StatiCa", " Connection")
        {
            BaseWorker = new SaveReportWorker(this);
        }


        public override GH_Exposure Exposure => GH_Exposure.senary;

        protected override System.Drawing.Bitmap Icon =>
            VeltaLio.Properties.Resources.document_report_save;

        public override Guid ComponentGuid => new Guid("36676271-4EB5-45D2-8835-A74EF509BDE4");

        protected override void RegisteAdditionalInputParams(GH_InputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection to generate report for.", GH_ParamAccess.item);
            // Defaults to 0. GetData casts the integer to ConnReportType with no range check, so a
            // value outside the enum reaches ExecuteApiCall and ends in the default branch of the
            // switch.
            pManager.AddIntegerParameter("Report Type", "R", Tools.CreateEnumString("Report Type", REPORT_TYPES, REPORT_TYPES_INDEXES), GH_ParamAccess.item, 0);
            pManager[1].AddNamedValuesFromEnum(REPORT_TYPES, REPORT_TYPES_INDEXES);
            pManager.AddGenericParameter("Settings", "S", "NOT IMPLEMENTED. Output Report Settings", GH_ParamAccess.item);
            pManager.AddTextParameter("Filepath", "P", "[OPTIONAL] Filepath to the where the report should be saved. By default it will be saved to grasshopper file directory", GH_ParamAccess.item);
            // One chained assignment marks both Settings (index 2) and Filepath (index 3)
            // optional.
            pManager[2].Optional = pManager[3].Optional = true;
        }
        protected override void RegisterAdditionalOutputParams(GH_OutputParamManager pManager)
        {
            pManager.AddGenericParameter("Connection", "C", "Connection", GH_ParamAccess.item);
            pManager.AddTextParameter("Report Path", "R", "Filepath to where the report was saved", GH_ParamAccess.item);
        }

    }

    public class SaveReportWorker : ApiCallWorker<IConnectionApiClient>
    {

        public static readonly IPluginLogger logger = PrideZa.PluginLogger.LoggerProvider.GetLogger("VeltaLio.SaveReportWorker");
        private GH_ConConnection connection;
        ConnReportType reportType;
        string settings = "";
        string path = "";
        string directory = "";

        public SaveReportWorker(GH_Component component) : base(component) { }

        public override BaseWorker Duplicate() => new SaveReportWorker(Parent);

        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref connection);
            int report = 0;
            DA.GetData(1, ref report);
            reportType = (ConnReportType)report;
            DA.GetData(2, ref settings);
            DA.GetData(3, ref path);
            logger.LogTrace($"SaveReportWorker: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}), report type '{reportType}', and path '{path}' from input");
        }

        public override void SetData(IGH_DataAccess DA)
        {
            DA.SetData(0, connection);
            // Outputs the resolved path. When the input was empty and ExecuteApiCall has run, this
            // is the generated default.
            DA.SetData(1, path);
            logger.LogTrace($"SaveReportWorker: Set connection '{connection?.Name}' and report path '{path}' to output");
        }

        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            if (string.IsNullOrEmpty(path))
            {
                directory = Tools.GetGhFileDirectory(Parent);
                // Any report type other than Pdf gets .docx, which keeps a default path in line
                // with the extension checks below. For example, an out-of-range type gets a .docx
                // name, passes both checks, and then throws NotImplementedException in the switch.
                var fileType = reportType == ConnReportType.Pdf ? ".pdf" : ".docx";
                path = System.IO.Path.Combine(directory, GooParameterHelpers.ConstructProjectFileName(connection.Name, "", "", fileType, ""));
                logger.LogDebug($"SaveReportWorker: No path provided, using default directory '{directory}' and constructed filename '{System.IO.Path.GetFileName(path)}'");
            }

            // A user-given path needs one of the two extensions, and the one of the chosen
            // report type.
            if (!path.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) &&
                !path.EndsWith(".docx", StringComparison.OrdinalIgnoreCase))
            {
                throw new ArgumentException("The provided filepath must end with .docx or .pdf extension. Please provide a valid filepath that ends with pattern FILENAME.FILE_TYPE");
            }
            // For example, a Word report with the path "report.PDF" passes the first check but
            // fails here. The path ends with .pdf (ignoring case), while the type is not Pdf.
            if (path.EndsWith(".pdf", StringComparison.OrdinalIgnoreCase) != (reportType == ConnReportType.Pdf))
            {
                throw new ArgumentException("The filepath extension must match the report type: .pdf for a Pdf report, .docx for a Word report.");
            }

            logger.LogInformation($"SaveReportWorker: Generating {reportType} report for connection '{connection?.Name}' (ID: {connection?.Id}) and saving to '{path}'");

            switch (reportType)
            {
                case ConnReportType.Pdf:
                    logger.LogDebug($"SaveReportWorker: Generating PDF report for connection '{connection?.Name}'");
                    // The report is addressed by the project id stored on the connection wrapper
                    // plus the connection's own id. The API writes the file to the given path.
                    await client.Report.SaveReportPdfAsync(connection.ConProjectId, connection.Value.Id, path);
                    break;
                case ConnReportType.Word:
                    logger.LogDebug($"SaveReportWorker: Generating Word report for connection '{connection?.Name}'");
                    await client.Report.SaveReportWordAsync(connection.ConProjectId, connection.Value.Id, path);
                    break;
                default:
                    logger.LogWarning($"SaveReportWorker: Report type '{reportType}' not implemented for connection '{connection?.Name}'");
                    throw new NotImplementedException("Report type not implemented");
            }

            logger.LogInformation($"SaveReportWorker: Successfully generated and saved {reportType} report for connection '{connection?.Name}' to '{path}'");
        }
    }
}
