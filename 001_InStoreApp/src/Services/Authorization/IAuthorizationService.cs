/*
 * Fetches the user's profile asynchronously and reports the outcome as a bool.
 */
namespace InStoreApp.Services.Authorization;

public interface IAuthorizationService
{
    Task<bool> GetUserProfile();
}
