/*
 * Login takes method-specific options, and login, logout and the logged-in check each return a
 * bool.
 */
namespace InStoreApp.Services.Authentication;

using InStoreApp.Infrastructure.Authentication.Options;

public interface IAuthenticationService
{
    Task<bool> Login(IAuthenticationOptions options);

    Task<bool> LogOut();

    Task<bool> IsUserLoggedIn();
}
