/*
 * Keeps one client factory per client type and creates clients through it; asking for a type with
 * no factory throws InvalidOperationException.
 */
using System.Collections.Concurrent;
using PrideZa.Api.Common;
using PrideZa.ConnectionApi;
using PrideZa.Plugin;
using PrideZa.RcsApi;

namespace IdeaConnectionApiWrapper;

public static class ApiServiceFactoryRegistry
{
    private static readonly ConcurrentDictionary<Type, Func<string, Task<IApiClient>>> Factories = new();

    public static void RegisterFactory<TClient>(Func<string, Task<TClient>> factory) where TClient : IApiClient
    {
        // Each factory is wrapped to return IApiClient so that all of them fit one dictionary. A
        // later registration for the same type overwrites the earlier one.
        Factories[typeof(TClient)] = async (path) => (IApiClient)await factory(path);
    }

    public static async Task<TClient> CreateClientAsync<TClient>(string pathOrUrl) where TClient : IApiClient
    {
        if (Factories.TryGetValue(typeof(TClient), out var factory))
        {
            return (TClient)await factory(pathOrUrl);
        }

        throw new InvalidOperationException($"No factory registered for {typeof(TClient).Name}");
    }
}
