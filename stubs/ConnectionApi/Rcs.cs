// Stand-in for the RCS service client types, only as far as the wrapper names them; there is no RCS service stand-in.
using PrideZa.Api.Common;

namespace PrideZa.RcsApi
{
    public interface IRcsApiClient : IApiClient
    {
    }

    public class RcsApiServiceAttacher : IApiServiceFactory<IRcsApiClient>
    {
        private readonly string url;
        public RcsApiServiceAttacher(string url) { this.url = url; }
        public Task<IRcsApiClient> CreateApiClient() => throw new NotSupportedException($"No RCS service is provided (asked to attach to {url}).");
    }

    public class RcsApiServiceRunner : IApiServiceFactory<IRcsApiClient>
    {
        private readonly string installDir;
        public RcsApiServiceRunner(string installDir) { this.installDir = installDir; }
        public Task<IRcsApiClient> CreateApiClient() => throw new NotSupportedException($"No RCS service is provided (asked to start it from {installDir}).");
    }
}
