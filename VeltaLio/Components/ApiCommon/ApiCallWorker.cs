using Grasshopper.Kernel;
using IdeaConnectionApiWrapper;
using PrideZa.Api.Common;
using System.Threading.Tasks;
using VeltaLio.Components.Helpers;

namespace VeltaLio.Components.ApiCommon
{
    /// <summary>
    /// A worker whose background work is a call to the service through its client.
    /// </summary>
    public abstract class ApiCallWorker<TClient> : BaseWorker where TClient : IApiClient
    {
        protected ApiCallWorker(GH_Component component) : base(component)
        {
        }

        /// <summary>
        /// The calls to the service; an exception ends up as an error message on the component.
        /// </summary>
        public abstract Task ExecuteApiCall(TClient client);

        /// <summary>
        /// Gets the client of the service installed on this machine, starting the service when none
        /// is running, and makes the calls.
        /// </summary>
        public override async Task DoWork()
        {
            var client = await ClientProvider<TClient>.Instance.InitializeAsync(IdeaInfoHelper.GetIdeaDirFromRegistries());
            await ExecuteApiCall(client);
        }
    }
}
