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
