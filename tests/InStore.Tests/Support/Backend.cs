using InStoreBackend;
using Microsoft.AspNetCore.Builder;
using Microsoft.Extensions.DependencyInjection;

namespace InStore.Tests.Support;

/// <summary>
/// The backend stand-in, started in-process on a free loopback port with fresh seeded data.
/// </summary>
public sealed class Backend : IAsyncDisposable
{
    private readonly WebApplication _app;

    private Backend(WebApplication app) => _app = app;

    public string Url => _app.Urls.First().TrimEnd('/') + "/";
    public BackendStore Store => _app.Services.GetRequiredService<BackendStore>();

    public static async Task<Backend> Start()
    {
        var app = InStoreBackendServer.Build(["--urls", "http://127.0.0.1:0", "--Logging:LogLevel:Default=Warning"]);
        await app.StartAsync();
        return new Backend(app);
    }

    public async ValueTask DisposeAsync() => await _app.DisposeAsync();
}
