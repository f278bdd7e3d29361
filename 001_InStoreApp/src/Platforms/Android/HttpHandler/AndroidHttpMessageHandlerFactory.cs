/*
 * Provides the Android HTTP handler, returning a new CustomAndroidMessageHandler on every call.
 */
using InStoreApp.Infrastructure.HttpHandler;

namespace InStoreApp.Platforms.Android.HttpHandler;

public class AndroidHttpMessageHandlerFactory : IHttpMessageHandlerFactory
{
    public HttpMessageHandler GetNativeHttpMessageHandler()
    {
        return new CustomAndroidMessageHandler();
    }
}
