using System;
using Host;
using Xunit;

public class HostTests
{
    // Job 0: the start loads the plug-in, runs its priority load and makes every component.
    [Fact]
    public void ListNamesThePluginAndEveryComponent()
    {
        string text = DefinitionRunner.List(AppDomain.CurrentDomain.BaseDirectory);

        Assert.StartsWith("PrideZa 26.0.2", text);
        Assert.Matches(@"Create Load Group \(IOM\) \| LoadGroup \| [^/]+/  Open Model Create \| tertiary \| 7e19f9de-7e0b-42c8-8c7f-5c1e3c757ec0", text);
        Assert.Equal(101, text.Trim().Split('\n').Length);
        Assert.DoesNotContain("Failed to create", text);
    }

    public interface IUnregisteredClient : PrideZa.Api.Common.IApiClient { }

    // The priority load registers both service-client factories: each rejects a path that is neither a URL nor a
    // folder, and a client type with no factory is refused.
    [Fact]
    public async System.Threading.Tasks.Task PriorityLoadRegistersTheFactories()
    {
        DefinitionRunner.List(AppDomain.CurrentDomain.BaseDirectory);

        await Assert.ThrowsAsync<ArgumentException>(() => IdeaConnectionApiWrapper.ApiServiceFactoryRegistry.CreateClientAsync<PrideZa.ConnectionApi.IConnectionApiClient>("no such folder"));
        await Assert.ThrowsAsync<ArgumentException>(() => IdeaConnectionApiWrapper.ApiServiceFactoryRegistry.CreateClientAsync<PrideZa.RcsApi.IRcsApiClient>("no such folder"));
        await Assert.ThrowsAsync<InvalidOperationException>(() => IdeaConnectionApiWrapper.ApiServiceFactoryRegistry.CreateClientAsync<IUnregisteredClient>("no such folder"));
    }
}

public class ServiceClientTests
{
    // A service reached by URL need not run on this machine, and a cached client whose service has died is replaced.
    [Fact]
    public async System.Threading.Tasks.Task AttachesByUrlWithoutALocalServiceAndReplacesADeadClient()
    {
        Host.DefinitionRunner.List(AppDomain.CurrentDomain.BaseDirectory);
        var provider = IdeaConnectionApiWrapper.ClientProvider<PrideZa.ConnectionApi.IConnectionApiClient>.Instance;
        string installDir = VeltaLio.Components.Helpers.IdeaInfoHelper.GetIdeaDirFromRegistries();
        var first = await provider.InitializeAsync(installDir);
        first.Dispose();    // its service process ends, as when the service dies

        var listener = new System.Net.Sockets.TcpListener(System.Net.IPAddress.Loopback, 0);
        listener.Start();
        string url = $"http://127.0.0.1:{((System.Net.IPEndPoint)listener.LocalEndpoint).Port}/";
        _ = System.Threading.Tasks.Task.Run(async () =>
        {
            while (true)
            {
                using var socket = await listener.AcceptSocketAsync();
                socket.Receive(new byte[4096]);
                socket.Send(System.Text.Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 0\r\nConnection: close\r\n\r\n"));
            }
        });
        var attached = await IdeaConnectionApiWrapper.ApiServiceFactoryRegistry.CreateClientAsync<PrideZa.ConnectionApi.IConnectionApiClient>(url);
        listener.Stop();
        Assert.NotNull(attached);

        var second = await provider.InitializeAsync(installDir);
        Assert.NotSame(first, second);
        Assert.True(await IdeaConnectionApiWrapper.ApiServiceHelper<PrideZa.ConnectionApi.IConnectionApiClient>.PingApiService(second));
    }
}
