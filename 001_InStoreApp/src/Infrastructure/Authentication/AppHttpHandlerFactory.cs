/*
 * Creates the single AppHttpHandler the app may hold at a time, resolving its dependencies from
 * the service provider whenever one is built. A second GetAppHttpHandler call throws until Reset
 * disposes and clears the current handler, so callers must pair each rebuild with a Reset.
 */
using InStoreApp.Infrastructure.Authentication.Options;
using InStoreApp.Infrastructure.HttpHandler;

namespace InStoreApp.Infrastructure.Authentication;

public class AppHttpHandlerFactory : IAppHttpHandlerFactory
{
    private readonly IServiceProvider _serviceProvider;
    private AppHttpHandler? _appHttpHandler;
    private readonly Lock _appHttpHandlerLock;

    public AppHttpHandlerFactory(IServiceProvider serviceProvider)
    {
        _serviceProvider = serviceProvider;
        _appHttpHandlerLock = new Lock();
    }

    public AppHttpHandler GetAppHttpHandler()
    {
        // The lock keeps two concurrent callers from both seeing no handler and each creating one.
        using (_appHttpHandlerLock.EnterScope())
        {
            if (_appHttpHandler != null)
            {
                throw new InvalidOperationException("AppHttpHandler is already created. Only one instance is allowed. You cannot create another instance without a Reset().");
            }

            _appHttpHandler = Create();
            return _appHttpHandler;
        }
    }

    public void Reset()
    {
        _appHttpHandler?.Dispose();
        _appHttpHandler = null;
    }

    private AppHttpHandler Create()
    {
        // Dependencies are resolved here, not in the constructor, so they are only requested when
        // a handler is actually built.
        var authenticationOptionsFactory = _serviceProvider.GetRequiredService<IAuthenticationOptionsFactory>();
        var authenticationHelpers = _serviceProvider.GetRequiredService<IAuthenticationHelpers>();
        var httpMessageHandlerFactory = _serviceProvider.GetRequiredService<IHttpMessageHandlerFactory>();
        return new AppHttpHandler(authenticationHelpers, authenticationOptionsFactory, httpMessageHandlerFactory);
    }
}
