using PrideZa.Api.Common;

namespace IdeaConnectionApiWrapper;
/// <summary>
/// One lazily created provider per client type, holding at most one live client.
/// </summary>
public sealed class ClientProvider<TClient> : IDisposable, IAsyncDisposable where TClient : IApiClient
{
    private static readonly Lazy<ClientProvider<TClient>> _instance =
        new Lazy<ClientProvider<TClient>>(() => new ClientProvider<TClient>());

    private TClient _client;
    private bool _isInitialized;
    private readonly object _lock = new object();

    private ClientProvider() { }

    public static ClientProvider<TClient> Instance => _instance.Value;

    public bool IsInitialized => _isInitialized;

    public async Task<TClient> InitializeAsync(string pathOrUrl)
    {
        // If the current client is alive, return it
        if (_client != null)
        {
            bool isAlive = false;
            try
            {
                isAlive = await ApiServiceHelper<TClient>.PingApiService(_client);
            }
            catch (Exception)
            {
                // If the service is not alive, dispose of the old client; a new one is created below
                await DisposeAsync();
            }
            if (isAlive)
            {
                return _client;
            }
            else
            {
                // If the service is not alive, dispose of the old client
                await DisposeAsync();
                // Create a new client if the service is not alive
                _client = await ApiServiceFactoryRegistry.CreateClientAsync<TClient>(pathOrUrl);
                // Only the flag is set under the lock; the assignment to _client and the awaits
                // are not guarded, so concurrent calls may each create a client.
                lock (_lock)
                {
                    _isInitialized = true;
                }
                return _client;
            }
        }

        // Create a new client if it is not already initialized
        _client = await ApiServiceFactoryRegistry.CreateClientAsync<TClient>(pathOrUrl);
        lock (_lock)
        {
            _isInitialized = true;
        }
        return _client;
    }

    public TClient GetClient()
    {
        // Returns the cached client without pinging; it may point to a service that has since
        // stopped.
        if (_client == null)
        {
            throw new InvalidOperationException("Client is not initialized. Call InitializeAsync first.");
        }

        return _client;
    }

    public void Dispose()
    {
        lock (_lock)
        {
            // Dispose of the client if it exists
            _client?.Dispose();
            _client = default;
            _isInitialized = false;
        }
    }

    public async ValueTask DisposeAsync()
    {
        TClient clientToDispose;
        // The client is detached under the lock and disposed outside it, because awaiting inside a
        // lock is not allowed.
        lock (_lock)
        {
            clientToDispose = _client;
            _client = default;
            _isInitialized = false;
        }
        // Async disposal is preferred when available; otherwise a null client is skipped.
        if (clientToDispose is IAsyncDisposable asyncDisposableClient)
            await asyncDisposableClient.DisposeAsync().ConfigureAwait(false);
        else
            clientToDispose?.Dispose();
    }
}
