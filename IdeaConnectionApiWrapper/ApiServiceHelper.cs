/*
 * Checks whether an API service answers an HTTP GET, either at a given URL or at the BasePath read
 * from a client. A success status gives true and any other status gives false. Every exception,
 * including a refused connection or the five-second timeout, is logged and rethrown, so callers
 * must handle both outcomes. The logger field is static in a generic class, so each client type
 * gets its own copy.
 */
using PrideZa.Api.Common;
using PrideZa.Plugin;
using PrideZa.PluginLogger;
using System;
using System.Net.Http;
using System.Net.Sockets;
using System.Threading.Tasks;

namespace IdeaConnectionApiWrapper;
public static class ApiServiceHelper<TClient> where TClient : IApiClient
{
    public static readonly IPluginLogger logger = LoggerProvider.GetLogger("IdeaApiWrapper.ApiServiceHelper");

    public static async Task<bool> PingApiService(string baseUrl)
    {
        // A new HttpClient is created and disposed on each call. When the timeout elapses,
        // GetAsync throws TaskCanceledException, which the general catch logs and rethrows.
        using var httpClient = new HttpClient
        {
            Timeout = TimeSpan.FromSeconds(5) // Set an appropriate timeout
        };

        try
        {
            var response = await httpClient.GetAsync(baseUrl);
            // For example, a 404 or 503 reply gives false rather than an exception.
            if (!response.IsSuccessStatusCode)
            {
                logger.LogInformation($"API service returned non-success status code: {response.StatusCode}");
                return false;
            }
            logger.LogInformation($"API service is alive. Status code: {response.StatusCode}");
            return true;
        }
        catch (HttpRequestException httpRequestException) when (httpRequestException.InnerException is SocketException socketException && socketException.SocketErrorCode == SocketError.ConnectionRefused)
        {
            // Connection refused, API service is probably dead
            logger.LogInformation("Connection refused. API service is probably dead.");
            // The exception is rethrown rather than returning false;
            // ClientProvider.InitializeAsync catches it and disposes its client.
            throw;
        }
        catch (Exception ex)
        {
            logger.LogInformation($"Exception occurred while checking API service: {ex.Message}.");
            throw;
        }
    }

    public static async Task<bool> PingApiService(TClient client)
    {
        using var httpClient = new HttpClient
        {
            Timeout = TimeSpan.FromSeconds(5) // Set an appropriate timeout
        };
        try
        {

            // This call is inside the try, so the NotImplementedException from GetBasePath is also
            // logged by the general catch and rethrown.
            string baseUrl = GetBasePath(client);

            var response = await httpClient.GetAsync(baseUrl);
            if (!response.IsSuccessStatusCode)
            {
                logger.LogInformation($"API service returned non-success status code: {response.StatusCode}");
                return false;
            }
            logger.LogInformation($"API service is alive. Status code: {response.StatusCode}");
            return true;
        }
        catch (HttpRequestException httpRequestException) when (httpRequestException.InnerException is SocketException socketException && socketException.SocketErrorCode == SocketError.ConnectionRefused)
        {
            // Connection refused, API service is probably dead
            logger.LogInformation("Connection refused. API service is probably dead.");
            throw;
        }
        catch (Exception ex)
        {
            logger.LogInformation($"Exception occurred while checking API service: {ex.Message}.");
            throw;
        }
    }

    private static string GetBasePath(TClient client)
    {
        try
        {
            // Try to get the base path
            dynamic dynamicClient = client; // Use dynamic to access BasePath property
            // The property is bound at run time, so a client without BasePath, a non-Uri value, or
            // a null client or path fails here and is handled below.
            return ((Uri)dynamicClient.BasePath).AbsoluteUri;
        }
        catch (Exception ex)
        {
            logger.LogInformation($"Unable to determine BasePath from the provided client.");
            throw new NotImplementedException("GetBasePath is not implemented for this client type.", ex);
        }
    }
}
