// Stand-in for the sign-in service, an OpenID Connect identity provider that is not rebuilt here:
// the least the app's own OIDC client code (IdentityModel.OidcClient: LoginAsync,
// RefreshTokenAsync, LogoutAsync) needs to run for real against the users of data.json.
// - discovery and JWKS at the authority (this server's own address, taken from the request);
// - /connect/authorize: with acr_values "idp:OnPremIdProvider" (cashier sign-in) it sends the
//   browser to the cashier form the app's login web view fills (ids CashierNumber, Pin, a button
//   named "button", errors as li items in ".alert.error-message"); otherwise it signs in the
//   data file's e-mail user (login_hint may name one) and redirects straight back;
// - /connect/token: authorization_code (PKCE checked) and refresh_token grants;
// - /connect/userinfo and /connect/endsession.
// Tokens are RS256 JWTs signed with a key made at start (tokens do not outlive the process).
using System.Collections.Concurrent;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using Microsoft.AspNetCore.WebUtilities;
using Microsoft.Extensions.Primitives;
using Microsoft.IdentityModel.JsonWebTokens;
using Microsoft.IdentityModel.Tokens;

namespace InStoreBackend;

public sealed class SignInService
{
    public const string Audience = "instore-api";
    public const string CashierLoginPath = "/ChainWeb.OnPremIdProvider/Account/Login";
    public static readonly TimeSpan AccessTokenLifetime = TimeSpan.FromHours(1);

    private sealed record CodeGrant(string Sub, string ClientId, string RedirectUri, string? CodeChallenge, string? CodeChallengeMethod,
        string? Nonce, string Scope, DateTimeOffset Expires);

    private sealed record RefreshGrant(string Sub, string ClientId, string Scope);

    private readonly RsaSecurityKey _key = new(RSA.Create(2048)) { KeyId = Convert.ToHexString(RandomNumberGenerator.GetBytes(8)) };
    private readonly ConcurrentDictionary<string, CodeGrant> _codes = new();
    private readonly ConcurrentDictionary<string, RefreshGrant> _refreshTokens = new();
    private readonly BackendStore _store;

    public SignInService(BackendStore store) => _store = store;

    public SecurityKey SigningKey => _key;

    /// <summary>The issuer and authority: this server's address as the request reached it.</summary>
    public static string Authority(HttpRequest request) => $"{request.Scheme}://{request.Host}{request.PathBase}";

    /// <summary>A user of data.json by cashier number, e-mail or subject.</summary>
    public SeedUser? FindUser(string name) => _store.Data.Users.FirstOrDefault(u =>
        u.CashierNumber == name || u.Sub == name || string.Equals(u.Email, name, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// What the token endpoint answers: access token, refresh token and (with a nonce or on a code
    /// grant) an identity token. Tests may call it to sign a user in without the browser steps.
    /// </summary>
    public Dictionary<string, object> IssueTokens(string issuer, SeedUser user, string clientId, string scope, string? nonce, bool withIdentityToken = true)
    {
        var refreshToken = NewHandle();
        _refreshTokens[refreshToken] = new RefreshGrant(user.Sub, clientId, scope);
        var response = new Dictionary<string, object>
        {
            ["access_token"] = CreateToken(issuer, Audience, UserClaims(user, new() { ["client_id"] = clientId, ["scope"] = scope }), AccessTokenLifetime),
            ["token_type"] = "Bearer",
            ["expires_in"] = (int)AccessTokenLifetime.TotalSeconds,
            ["refresh_token"] = refreshToken,
            ["scope"] = scope
        };
        if (withIdentityToken)
        {
            var claims = UserClaims(user, new() { ["auth_time"] = DateTimeOffset.UtcNow.ToUnixTimeSeconds() });
            if (nonce is not null)
                claims["nonce"] = nonce;
            response["id_token"] = CreateToken(issuer, clientId, claims, TimeSpan.FromMinutes(10));
        }
        return response;
    }

    /// <summary>An access token for a user of data.json (cashier number, e-mail or subject).</summary>
    public string AccessTokenFor(string issuer, string user) =>
        (string)IssueTokens(issuer, FindUser(user) ?? throw new ArgumentException($"No user {user}"), "tests", "openid profile offline_access", null, false)["access_token"];

    private Dictionary<string, object> UserClaims(SeedUser user, Dictionary<string, object> claims)
    {
        claims["sub"] = user.Sub;
        claims["name"] = user.Name;
        claims["given_name"] = user.GivenName;
        claims["family_name"] = user.FamilyName;
        claims["tenantid"] = _store.Data.TenantId;
        if (user.Email is not null)
            claims["email"] = user.Email;
        return claims;
    }

    private string CreateToken(string issuer, string audience, Dictionary<string, object> claims, TimeSpan lifetime)
    {
        var now = DateTime.UtcNow;
        return new JsonWebTokenHandler().CreateToken(new SecurityTokenDescriptor
        {
            Issuer = issuer,
            Audience = audience,
            IssuedAt = now,
            NotBefore = now,
            Expires = now + lifetime,
            Claims = claims,
            SigningCredentials = new SigningCredentials(_key, SecurityAlgorithms.RsaSha256)
        });
    }

    private static string NewHandle() => Base64UrlEncoder.Encode(RandomNumberGenerator.GetBytes(32));

    // --- endpoints ---

    public void Map(WebApplication app)
    {
        app.MapGet("/.well-known/openid-configuration", (HttpRequest request) =>
        {
            var authority = Authority(request);
            return Results.Json(new Dictionary<string, object>
            {
                ["issuer"] = authority,
                ["authorization_endpoint"] = authority + "/connect/authorize",
                ["token_endpoint"] = authority + "/connect/token",
                ["userinfo_endpoint"] = authority + "/connect/userinfo",
                ["end_session_endpoint"] = authority + "/connect/endsession",
                ["jwks_uri"] = authority + "/.well-known/openid-configuration/jwks",
                ["scopes_supported"] = new[] { "openid", "profile", "email", "offline_access" },
                ["response_types_supported"] = new[] { "code" },
                ["response_modes_supported"] = new[] { "query" },
                ["grant_types_supported"] = new[] { "authorization_code", "refresh_token" },
                ["subject_types_supported"] = new[] { "public" },
                ["id_token_signing_alg_values_supported"] = new[] { SecurityAlgorithms.RsaSha256 },
                ["code_challenge_methods_supported"] = new[] { "S256", "plain" },
                ["token_endpoint_auth_methods_supported"] = new[] { "none", "client_secret_post" }
            });
        });
        app.MapGet("/.well-known/openid-configuration/jwks", () =>
        {
            var key = JsonWebKeyConverter.ConvertFromRSASecurityKey(_key);
            return Results.Json(new { keys = new[] { new { kty = "RSA", use = "sig", alg = SecurityAlgorithms.RsaSha256, kid = _key.KeyId, n = key.N, e = key.E } } });
        });
        app.MapGet("/connect/authorize", Authorize);
        app.MapGet(CashierLoginPath, (HttpRequest request, string? returnUrl) => LoginForm(request, returnUrl ?? string.Empty, null));
        app.MapPost(CashierLoginPath, CashierLogin);
        app.MapPost("/connect/token", Token);
        app.MapMethods("/connect/userinfo", ["GET", "POST"], (HttpContext context) =>
        {
            var user = FindUser(context.UserId());
            return user is null ? Results.Unauthorized() : Results.Json(UserClaims(user, []));
        }).RequireAuthorization();
        app.MapGet("/connect/endsession", (string? post_logout_redirect_uri, string? state) =>
            post_logout_redirect_uri is null
                ? Results.Content("<!DOCTYPE html><html><body><p>Signed out.</p></body></html>", "text/html")
                : Results.Redirect(state is null ? post_logout_redirect_uri : QueryHelpers.AddQueryString(post_logout_redirect_uri, "state", state)));
    }

    private IResult Authorize(HttpRequest request)
    {
        var query = request.Query;
        var redirectUri = (string?)query["redirect_uri"];
        if (string.IsNullOrEmpty(query["client_id"]) || !Uri.TryCreate(redirectUri, UriKind.Absolute, out _))
            return Results.BadRequest("client_id and an absolute redirect_uri are needed");
        if (query["response_type"] != "code")
            return Results.Redirect(QueryHelpers.AddQueryString(redirectUri!, new Dictionary<string, string?> { ["error"] = "unsupported_response_type", ["state"] = query["state"] }));

        if (((string?)query["acr_values"] ?? string.Empty).Split(' ').Contains("idp:OnPremIdProvider"))
            return Results.Redirect($"{Authority(request)}{CashierLoginPath}?returnUrl={Uri.EscapeDataString(request.Path + request.QueryString.Value)}");

        var hint = (string?)query["login_hint"];
        var user = _store.Data.Users.FirstOrDefault(u => u.Email is not null && (hint is null || string.Equals(u.Email, hint, StringComparison.OrdinalIgnoreCase)))
                   ?? _store.Data.Users.FirstOrDefault(u => u.Email is not null);
        return user is null
            ? Results.Redirect(QueryHelpers.AddQueryString(redirectUri!, new Dictionary<string, string?> { ["error"] = "access_denied", ["state"] = query["state"] }))
            : RedirectWithCode(query.ToDictionary(), user);
    }

    /// <summary>Hands out a code for the user and sends the browser back to the app.</summary>
    private IResult RedirectWithCode(Dictionary<string, StringValues> authorize, SeedUser user)
    {
        string? Get(string name) => authorize.TryGetValue(name, out var value) ? value.ToString() : null;
        var code = NewHandle();
        _codes[code] = new CodeGrant(user.Sub, Get("client_id")!, Get("redirect_uri")!, Get("code_challenge"), Get("code_challenge_method"),
            Get("nonce"), Get("scope") ?? "openid", DateTimeOffset.UtcNow.AddMinutes(5));
        return Results.Redirect(QueryHelpers.AddQueryString(Get("redirect_uri")!, new Dictionary<string, string?> { ["code"] = code, ["state"] = Get("state") }));
    }

    private async Task<IResult> CashierLogin(HttpRequest request)
    {
        var form = await request.ReadFormAsync();
        var returnUrl = form["ReturnUrl"].ToString();
        var cashierNumber = form["CashierNumber"].ToString().Trim();
        var pin = form["Pin"].ToString();
        var queryStart = returnUrl.IndexOf('?');
        if (!returnUrl.StartsWith('/') || queryStart < 0)
            return LoginForm(request, returnUrl, "The sign-in request is missing; start again from the app.");
        var authorize = QueryHelpers.ParseQuery(returnUrl[queryStart..]);

        var user = _store.Data.Users.FirstOrDefault(u => u.CashierNumber is not null && u.CashierNumber == cashierNumber && u.Pin == pin);
        if (user is null)
            return LoginForm(request, returnUrl, "Wrong cashier number or PIN.");
        // login_hint is the store the cashier signs in to: it must exist and be one of theirs.
        if (authorize.TryGetValue("login_hint", out var hint) && int.TryParse(hint, out var storeNumber)
            && (_store.Data.Stores.All(s => s.StoreNo != storeNumber) || (user.Stores.Count > 0 && !user.Stores.Contains(storeNumber))))
            return LoginForm(request, returnUrl, $"Cashier {cashierNumber} cannot sign in to store {storeNumber}.");
        return RedirectWithCode(authorize, user);
    }

    private static IResult LoginForm(HttpRequest request, string returnUrl, string? error)
    {
        var errorBlock = error is null ? string.Empty
            : $"""<div class="alert error-message"><ul><li>{WebUtility.HtmlEncode(error)}</li></ul></div>""";
        var html = $"""
            <!DOCTYPE html>
            <html>
            <head><meta charset="utf-8"><title>Cashier sign-in</title></head>
            <body>
            <h1>Cashier sign-in</h1>
            <form method="post" action="{request.PathBase}{CashierLoginPath}">
            {errorBlock}
            <input type="hidden" id="ReturnUrl" name="ReturnUrl" value="{WebUtility.HtmlEncode(returnUrl)}">
            <label for="CashierNumber">Cashier number</label>
            <input type="text" id="CashierNumber" name="CashierNumber" autocomplete="off">
            <label for="Pin">PIN</label>
            <input type="password" id="Pin" name="Pin">
            <button type="submit" id="button" name="button" value="login">Sign in</button>
            </form>
            </body>
            </html>
            """;
        return Results.Content(html, "text/html", Encoding.UTF8);
    }

    private async Task<IResult> Token(HttpRequest request)
    {
        if (!request.HasFormContentType)
            return TokenError("invalid_request", "The token request must be form data");
        var form = await request.ReadFormAsync();
        // This stub never reads client_secret, though its discovery document lists
        // client_secret_post, whereas an OAuth 2.0 server authenticates a client that was
        // registered with a secret by checking it. An empty or missing client_id also passes the
        // client checks of both grants below, whereas OAuth 2.0 requires client_id in an
        // authorization_code request from a client that does not authenticate.
        var clientId = form["client_id"].ToString();
        switch (form["grant_type"].ToString())
        {
            case "authorization_code":
            {
                if (!_codes.TryRemove(form["code"].ToString(), out var grant) || grant.Expires < DateTimeOffset.UtcNow)
                    return TokenError("invalid_grant", "Unknown or expired code");
                if ((clientId.Length > 0 && clientId != grant.ClientId) || form["redirect_uri"].ToString() != grant.RedirectUri)
                    return TokenError("invalid_grant", "The code was given to another client or redirect_uri");
                if (grant.CodeChallenge is not null && !PkceMatches(grant, form["code_verifier"].ToString()))
                    return TokenError("invalid_grant", "code_verifier does not match code_challenge");
                var user = FindUser(grant.Sub);
                return user is null
                    ? TokenError("invalid_grant", "The user is gone")
                    : Results.Json(IssueTokens(Authority(request), user, grant.ClientId, grant.Scope, grant.Nonce));
            }
            case "refresh_token":
            {
                if (!_refreshTokens.TryGetValue(form["refresh_token"].ToString(), out var grant) || (clientId.Length > 0 && clientId != grant.ClientId))
                    return TokenError("invalid_grant", "Unknown refresh token");
                var user = FindUser(grant.Sub);
                return user is null
                    ? TokenError("invalid_grant", "The user is gone")
                    : Results.Json(IssueTokens(Authority(request), user, grant.ClientId, grant.Scope, null, withIdentityToken: false));
            }
            default:
                return TokenError("unsupported_grant_type", "Only authorization_code and refresh_token are served");
        }
    }

    private static bool PkceMatches(CodeGrant grant, string verifier) =>
        verifier.Length > 0 && grant.CodeChallenge == (grant.CodeChallengeMethod == "S256"
            ? Base64UrlEncoder.Encode(SHA256.HashData(Encoding.ASCII.GetBytes(verifier)))
            : verifier);

    private static IResult TokenError(string error, string description) =>
        Results.Json(new Dictionary<string, string> { ["error"] = error, ["error_description"] = description }, statusCode: StatusCodes.Status400BadRequest);
}
