// Stand-in for the in-store backend (not to be had here): builds the minimal API that serves the
// routes the 002 clients call, over the in-memory BackendStore seeded from data.json, with the
// sign-in stand-in (SignIn.cs) beside it.
using InStoreBackend.Contracts;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Routes;
using Microsoft.AspNetCore.Authentication.JwtBearer;
using Microsoft.AspNetCore.DataProtection;
using Microsoft.IdentityModel.Tokens;

namespace InStoreBackend;

public static class InStoreBackendServer
{
    /// <summary>
    /// Builds the server; <c>--urls</c> in <paramref name="args"/> sets where it listens (port 0
    /// picks a free one: read <c>app.Urls</c> after <c>StartAsync</c>). The data file defaults to
    /// data.json beside the assembly, or the DataFile setting.
    /// </summary>
    public static WebApplication Build(string[] args, string? dataFile = null)
    {
        var builder = WebApplication.CreateBuilder(new WebApplicationOptions { Args = args, ContentRootPath = AppContext.BaseDirectory });
        var store = BackendStore.Load(dataFile ?? builder.Configuration["DataFile"] ?? Path.Combine(AppContext.BaseDirectory, "data.json"));
        var signIn = new SignInService(store);
        builder.Services.AddSingleton(store);
        builder.Services.AddSingleton(signIn);

        builder.Services.ConfigureHttpJsonOptions(options =>
        {
            var json = options.SerializerOptions;
            json.PropertyNamingPolicy = JsonConstants.Options.PropertyNamingPolicy;
            json.PropertyNameCaseInsensitive = JsonConstants.Options.PropertyNameCaseInsensitive;
            json.NumberHandling = JsonConstants.Options.NumberHandling;
            foreach (var converter in JsonConstants.Options.Converters)
                json.Converters.Add(converter);
        });
        // A body or route value that cannot be read throws, so it is answered as a problem body.
        builder.Services.Configure<RouteHandlerOptions>(options => options.ThrowOnBadRequest = true);
        builder.Services.AddAuthentication(JwtBearerDefaults.AuthenticationScheme).AddJwtBearer(options =>
        {
            options.MapInboundClaims = false;
            options.TokenValidationParameters = new TokenValidationParameters
            {
                // The issuer is this server's own address, which depends on the host name a
                // client used; the signature of this process's key is what counts.
                ValidateIssuer = false,
                ValidAudience = SignInService.Audience,
                IssuerSigningKey = signIn.SigningKey,
                NameClaimType = "name"
            };
        });
        builder.Services.AddAuthorization();
        // Nothing here needs keys that outlive the process: keep them in memory, not on disk.
        builder.Services.AddDataProtection().UseEphemeralDataProtectionProvider();

        var app = builder.Build();
        app.Use(async (context, next) =>
        {
            context.Response.Headers[InStoreApiConstants.CorrelationIdHeaderName] = Guid.NewGuid().ToString();
            await store.Gate.WaitAsync(context.RequestAborted);
            try
            {
                await next(context);
            }
            catch (ApiException e)
            {
                await Problem(e.Status, e.Code, e.Message).ExecuteAsync(context);
            }
            catch (BadHttpRequestException e)
            {
                await Problem(e.StatusCode, InStoreApiErrorCode.GenericError, e.Message).ExecuteAsync(context);
            }
            finally
            {
                store.Gate.Release();
            }
        });
        app.UseAuthentication();
        app.UseAuthorization();

        signIn.Map(app);
        LoginRoutes.Map(app, store);
        var api = app.MapGroup("api").RequireAuthorization();
        AuthorizationRoutes.Map(api, store);
        StoreRoutes.Map(api, store);
        CartApiRoutes.Map(api, store);
        ConfigurationRoutes.Map(api, store);
        CountGroupRoutes.Map(api, store);
        CountListRoutes.Map(api, store);
        GoodsReceivalManualRoutes.Map(api, store);
        GoodsReceivalOrderRoutes.Map(api, store);
        GoodsReceivalPackageRoutes.Map(api, store);
        InternalTransferRoutes.Map(api, store);
        ItemRoutes.Map(api, store);
        ItemListRoutes.Map(api, store);
        PrepareShipmentRoutes.Map(api, store);
        PriceRoutes.Map(api, store);
        PurchaseOrderRoutes.Map(api, store);
        ReasonCodeRoutes.Map(api, store);
        ShelfLocationRoutes.Map(api, store);
        StockAdjustmentRoutes.Map(api, store);
        StockInfoRoutes.Map(api, store);
        StockTransactionRoutes.Map(api, store);
        StorageRoutes.Map(api, store);
        return app;
    }

    /// <summary>The problem body RestClient reads: the error code as the InStoreErrorCode extension.</summary>
    public static IResult Problem(int status, InStoreApiErrorCode code, string detail) =>
        Results.Problem(detail: detail, statusCode: status, title: code.ToString(),
            extensions: new Dictionary<string, object?> { [InStoreApiConstants.InStoreErrorCodeExtension] = (int)code });
}
