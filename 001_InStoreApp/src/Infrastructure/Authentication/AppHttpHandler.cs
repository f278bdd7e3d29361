using System.Net.Http.Headers;
using InStoreApp.Infrastructure.Authentication.Options;
using InStoreApp.Infrastructure.HttpHandler;

namespace InStoreApp.Infrastructure.Authentication;

/// <summary>
/// Sends every backend request with the stored access token as bearer token, refreshing the tokens
/// first when they are about to expire. The platform's handler does the sending.
/// </summary>
public class AppHttpHandler : DelegatingHandler
{
    private readonly IAuthenticationHelpers _authenticationHelpers;
    private readonly IAuthenticationOptionsFactory _authenticationOptionsFactory;

    public AppHttpHandler(IAuthenticationHelpers authenticationHelpers,
        IAuthenticationOptionsFactory authenticationOptionsFactory,
        IHttpMessageHandlerFactory httpMessageHandlerFactory)
        : base(httpMessageHandlerFactory.GetNativeHttpMessageHandler())
    {
        _authenticationHelpers = authenticationHelpers;
        _authenticationOptionsFactory = authenticationOptionsFactory;
    }

    /// <summary>
    /// Without a usable token (not logged in yet, or the refresh failed) the request goes out
    /// without one.
    /// </summary>
    protected override async Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
    {
        var (accessToken, _, _) = await _authenticationHelpers
            .TryGetFromStorageAndRefreshTokens(_authenticationOptionsFactory, cancellationToken)
            .ConfigureAwait(false);

        if (!string.IsNullOrWhiteSpace(accessToken))
        {
            request.Headers.Authorization = new AuthenticationHeaderValue("Bearer", accessToken);
        }

        return await base.SendAsync(request, cancellationToken).ConfigureAwait(false);
    }
}
