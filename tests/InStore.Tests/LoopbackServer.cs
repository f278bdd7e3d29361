/*
 * Serves canned HTTP responses from a real listener on loopback. The constructor picks a port,
 * starts listening and runs a background loop that gives each request to the handler and writes
 * back its status and a UTF-8 JSON body. Tests reach it through CreateClient. Dispose closes the
 * listener, which ends the loop.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;

namespace InStore.Tests;

/// <summary>
/// A real HTTP listener on a free loopback port that answers every request with one handler.
/// </summary>
public sealed class LoopbackServer : IDisposable
{
    private readonly HttpListener _listener = new();

    public LoopbackServer(Func<HttpListenerRequest, (int Status, string Body)> handler)
    {
        // Port 0 makes the OS pick a free port. The probe is stopped at once so HttpListener can
        // bind that same port.
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        var port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();
        BaseAddress = new Uri($"http://127.0.0.1:{port}/");
        _listener.Prefixes.Add(BaseAddress.ToString());
        _listener.Start();
        _ = Task.Run(async () =>
        {
            while (_listener.IsListening)
            {
                HttpListenerContext context;
                // Once Dispose closes the listener, GetContextAsync throws, and returning here
                // ends the loop quietly.
                try { context = await _listener.GetContextAsync(); }
                catch { return; }
                var (status, body) = handler(context.Request);
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.StatusCode = status;
                context.Response.ContentType = "application/json";
                await context.Response.OutputStream.WriteAsync(bytes);
                context.Response.Close();
            }
        });
    }

    public Uri BaseAddress { get; }

    public HttpClient CreateClient() => new() { BaseAddress = BaseAddress };

    public void Dispose() => _listener.Close();
}
