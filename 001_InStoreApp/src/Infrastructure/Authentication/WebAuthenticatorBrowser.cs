using IdentityModel.Client;
using IdentityModel.OidcClient.Browser;
using IBrowser = IdentityModel.OidcClient.Browser.IBrowser;

namespace InStoreApp.Infrastructure.Authentication;

/// <summary>
/// The OIDC client's browser for e-mail sign-in: the system's web authenticator opens the start URL
/// and returns when the identity provider redirects to the app's callback.
/// </summary>
public class WebAuthenticatorBrowser : IBrowser
{
    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = default)
    {
        try
        {
            var result = await WebAuthenticator.Default.AuthenticateAsync(new Uri(options.StartUrl), new Uri(options.EndUrl));

            // The authenticator hands back the callback's parameters, so the callback URL the OIDC
            // client parses is rebuilt from them.
            var response = new RequestUrl(options.EndUrl).Create(new Parameters(result.Properties));

            return new BrowserResult { ResultType = BrowserResultType.Success, Response = response };
        }
        catch (TaskCanceledException)
        {
            return new BrowserResult { ResultType = BrowserResultType.UserCancel };
        }
    }
}
