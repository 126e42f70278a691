// Stand-in for the connection service client library's common part (client and service-factory contracts).
namespace PrideZa.Api.Common
{
    /// <summary>A client of one of the services; disposing it releases the service it started.</summary>
    public interface IApiClient : IDisposable
    {
    }

    /// <summary>Makes a client, either by starting a service or by attaching to a running one.</summary>
    public interface IApiServiceFactory<TClient> where TClient : IApiClient
    {
        Task<TClient> CreateApiClient();
    }
}
