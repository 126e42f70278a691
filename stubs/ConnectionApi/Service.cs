// Stand-in for the client library's service factories: start the service process from an install folder, or attach to one by URL.
using System.Diagnostics;
using System.Net;
using System.Net.Http;
using System.Net.Sockets;
using PrideZa.Api.Common;

namespace PrideZa.ConnectionApi
{
    /// <summary>Starts PrideZa.ConnectionRestApi.exe from the install folder on a free loopback port and waits until it answers.</summary>
    public class ConnectionApiServiceRunner : IApiServiceFactory<IConnectionApiClient>
    {
        private const string ServiceExecutable = "PrideZa.ConnectionRestApi.exe";
        private static readonly TimeSpan StartTimeout = TimeSpan.FromSeconds(30);
        private readonly string installDir;

        public ConnectionApiServiceRunner(string installDir)
        {
            this.installDir = installDir;
        }

        public async Task<IConnectionApiClient> CreateApiClient()
        {
            string executable = Path.Combine(installDir, ServiceExecutable);
            if (!File.Exists(executable))
                throw new FileNotFoundException($"The service executable was not found in '{installDir}'.", executable);

            int port = FreeLoopbackPort();
            var process = Process.Start(new ProcessStartInfo(executable, $"{port} {Process.GetCurrentProcess().Id}")
            {
                UseShellExecute = false,
                WorkingDirectory = installDir,
            });
            var basePath = new Uri($"http://127.0.0.1:{port}/");

            using var http = new HttpClient { Timeout = TimeSpan.FromSeconds(2) };
            var waited = Stopwatch.StartNew();
            while (true)
            {
                if (process.HasExited)
                    throw new InvalidOperationException($"The service process ended with code {process.ExitCode} before it answered.");
                try
                {
                    using var response = await http.GetAsync(basePath);
                    if (response.IsSuccessStatusCode)
                        break;
                }
                catch (HttpRequestException) { }
                catch (TaskCanceledException) { }
                if (waited.Elapsed > StartTimeout)
                {
                    process.Kill();
                    throw new TimeoutException($"The service did not answer at {basePath} within {StartTimeout.TotalSeconds} s.");
                }
                await Task.Delay(100);
            }

            return new ConnectionApiClient(basePath, () =>
            {
                if (!process.HasExited)
                {
                    process.Kill();
                    process.WaitForExit();
                }
            });
        }

        private static int FreeLoopbackPort()
        {
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            int port = ((IPEndPoint)listener.LocalEndpoint).Port;
            listener.Stop();
            return port;
        }
    }

    /// <summary>Attaches to a service already running at the URL.</summary>
    public class ConnectionApiServiceAttacher : IApiServiceFactory<IConnectionApiClient>
    {
        private readonly Uri basePath;

        public ConnectionApiServiceAttacher(string url)
        {
            basePath = new Uri(url);
        }

        public Task<IConnectionApiClient> CreateApiClient() => Task.FromResult<IConnectionApiClient>(new ConnectionApiClient(basePath));
    }
}
