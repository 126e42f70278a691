/*
 * Creates Connection and RCS API clients from a path or URL, and registers these creators with
 * ApiServiceFactoryRegistry, which must happen before any client is requested there. A well-formed
 * absolute URL is pinged and then attached to, and an existing directory has a service started
 * from it. Any other string is rejected with ArgumentException. After a runner creates its client,
 * the service is confirmed by looking for a local process of the expected name; if none is found,
 * the client is disposed and an InvalidOperationException is thrown.
 */
using System.Diagnostics;
using PrideZa.Api.Common;
using PrideZa.ConnectionApi;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using PrideZa.RcsApi;

namespace IdeaConnectionApiWrapper
{
    public static class ApiServiceFactoryRegistration
    {
        /// <summary>
        /// These names are passed to Process.GetProcessesByName, which matches process names
        /// without a file extension.
        /// </summary>
        private const string ConnectionApiServiceName = "PrideZa.ConnectionRestApi";
        private const string RcsApiServiceName = "PrideZa.RcsRestApi";
        /// <summary>
        /// Calling this again replaces the two earlier registrations, because the registry stores
        /// one factory per client type.
        /// </summary>
        public static void RegisterFactories()
        {
            ApiServiceFactoryRegistry.RegisterFactory<IConnectionApiClient>(CreateConnectionApiClient);
            ApiServiceFactoryRegistry.RegisterFactory<IRcsApiClient>(CreateRcsApiClient);
        }

        private static async Task<IConnectionApiClient> CreateConnectionApiClient(string pathOrUrl)
        {
            IApiServiceFactory<IConnectionApiClient> factory;

            // The URL test comes first, so only strings that fail it are checked as directories.
            if (Uri.IsWellFormedUriString(pathOrUrl, UriKind.Absolute))
            {
                // The ping returns false only for a non-success status. Refused connections,
                // timeouts and other errors are rethrown from it and reach the caller instead of
                // this exception.
                if (!await ApiServiceHelper<IConnectionApiClient>.PingApiService(pathOrUrl))
                    throw new InvalidOperationException("The Connection API service is not responding correctly at the provided URL.");

                factory = new ConnectionApiServiceAttacher(pathOrUrl);
            }
            else if (Directory.Exists(pathOrUrl))
            {
                factory = new ConnectionApiServiceRunner(pathOrUrl);
            }
            else
            {
                throw new ArgumentException("Invalid path or URL provided.");
            }
            var client = await factory.CreateApiClient();
            // Only a service started here runs as a local process of this name; one attached by URL
            // may run on another machine.
            if (factory is ConnectionApiServiceRunner && Process.GetProcessesByName(ConnectionApiServiceName).Length == 0)
            {
                // The created client is disposed before throwing, so it is not left open when no
                // caller receives it.
                client.Dispose();
                throw new InvalidOperationException("Failed to start Connection API service.");
            }
            return client;
        }

        private static async Task<IRcsApiClient> CreateRcsApiClient(string pathOrUrl)
        {
            IApiServiceFactory<IRcsApiClient> factory;

            if (Uri.IsWellFormedUriString(pathOrUrl, UriKind.Absolute))
            {
                if (!await ApiServiceHelper<IRcsApiClient>.PingApiService(pathOrUrl))
                    throw new InvalidOperationException("The RCS API service is not responding correctly at the provided URL.");

                factory = new RcsApiServiceAttacher(pathOrUrl);
            }
            else if (Directory.Exists(pathOrUrl))
            {
                factory = new RcsApiServiceRunner(pathOrUrl);
            }
            else
            {
                throw new ArgumentException("Invalid path or URL provided.");
            }
            var client = await factory.CreateApiClient();
            // As with the Connection service, only a service started here is looked for as a local
            // process.
            if (factory is RcsApiServiceRunner && Process.GetProcessesByName(RcsApiServiceName).Length == 0)
            {
                client.Dispose();
                throw new InvalidOperationException("Failed to start RCS API service.");
            }
            return client;
        }
    }

}
