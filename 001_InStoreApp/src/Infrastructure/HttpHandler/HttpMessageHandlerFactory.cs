namespace InStoreApp.Infrastructure.HttpHandler;

/// <summary>
/// The net10.0 counterpart of the Android handler factory: the framework's own socket handler.
/// </summary>
public class HttpMessageHandlerFactory : IHttpMessageHandlerFactory
{
    public HttpMessageHandler GetNativeHttpMessageHandler() => new SocketsHttpHandler();
}
