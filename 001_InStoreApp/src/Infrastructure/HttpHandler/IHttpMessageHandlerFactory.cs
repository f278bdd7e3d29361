/*
 * Supplies a platform-native HttpMessageHandler.
 */
namespace InStoreApp.Infrastructure.HttpHandler;

public interface IHttpMessageHandlerFactory
{
    HttpMessageHandler GetNativeHttpMessageHandler();
}
