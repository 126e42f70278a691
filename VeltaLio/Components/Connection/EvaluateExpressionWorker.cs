/*
 * Evaluates an expression against one connection through the connection API and returns the result
 * as text. GetData reads a connection wrapper and an expression string. ExecuteApiCall sends the
 * connection's project id, its id and the expression to the parameter endpoint and stores the
 * string it returns. SetData passes the input connection through unchanged beside that result, so
 * GetData, ExecuteApiCall and SetData must run in that order.
 */
#nullable enable

namespace VeltaLio.Components.Connection
{
    using System.Threading.Tasks;

    using Grasshopper.Kernel;

    using PrideZa.ConnectionApi;
    using PrideZa.Plugin;
    using PrideZa.PluginLogger;

    using VeltaLio.Components.ApiCommon;
    using VeltaLio.GHGoo;

    /// <summary>
    /// Worker for evaluating connection parameter expressions.
    /// </summary>
    public class EvaluateExpressionWorker : ApiCallWorker<IConnectionApiClient>
    {
        /// <summary>
        /// Null until GetData reads input 0, and ExecuteApiCall dereferences it, so a connection
        /// must have been read before the call.
        /// </summary>
        GH_ConConnection connection = default!;
        string expression = string.Empty;
        /// <summary>
        /// Stays empty until the call returns, and SetData writes it either way, so the output is
        /// an empty string when no evaluation happened.
        /// </summary>
        string expressionResponse = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="EvaluateExpressionWorker"/> class.
        /// </summary>
        /// <param name="component">The parent Grasshopper component.</param>
        public EvaluateExpressionWorker(GH_Component component)
            : base(component)
        {
        }

        /// <summary>
        /// The plugin logger instance.
        /// </summary>
        public static readonly IPluginLogger logger = LoggerProvider.GetLogger($"{nameof(VeltaLio)}.{nameof(EvaluateExpressionWorker)}");

        /// <inheritdoc />
        public override BaseWorker Duplicate()
        {
            return new EvaluateExpressionWorker(Parent);
        }

        /// <inheritdoc />
        public override void GetData(IGH_DataAccess DA, GH_ComponentParamServer Params)
        {
            DA.GetData(0, ref connection);
            DA.GetData(1, ref expression);
            logger.LogTrace($"{nameof(EvaluateExpressionWorker)}: Retrieved connection '{connection?.Name}' (ID: {connection?.Id}) and expression '{expression}' from input");
        }

        /// <inheritdoc />
        public override void SetData(IGH_DataAccess DA)
        {
            // Passing the input connection straight through lets later components chain on the
            // same connection.
            DA.SetData(0, connection);
            DA.SetData(1, expressionResponse);
            logger.LogTrace($"{nameof(EvaluateExpressionWorker)}: Set connection '{connection?.Name}' and expression result '{expressionResponse}' to output");
        }

        /// <inheritdoc />
        public override async Task ExecuteApiCall(IConnectionApiClient client)
        {
            logger.LogInformation($"{nameof(EvaluateExpressionWorker)}: Evaluating expression '{expression}' for connection '{connection?.Name}' (ID: {connection?.Id}) in project '{connection?.ConProjectId}'");
            // The project id and connection id both come from the wrapper, so the expression is
            // evaluated in the project that connection belongs to.
            expressionResponse = await client.Parameter.EvaluateExpressionAsync(connection!.ConProjectId!, connection!.Id, expression!);
            logger.LogInformation($"{nameof(EvaluateExpressionWorker)}: Successfully evaluated expression '{expression}' with result '{expressionResponse}' for connection '{connection?.Name}'");
        }
    }
}
