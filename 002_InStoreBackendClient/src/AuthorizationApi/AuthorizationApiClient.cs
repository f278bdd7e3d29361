/*
 * Assembles a user's access summary from two backend calls: the user's profile, then store details
 * for either every store or only the stores listed in that profile, depending on the profile's
 * store access level. The profile's scoped and plain permission names become UserPermission
 * entries, and names that CashierOperation cannot resolve are dropped. Failures come back as error
 * responses rather than exceptions.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using ChainWeb.Shell.Contracts.Users;
using InStoreBackend.Client;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Stores;

namespace InStoreBackend.Client.AuthorizationApi
{
    public interface IAuthorizationApiClient
    {
        Task<InStoreApiResponse<UserAccess>> GetUserAccess(CancellationToken cancellationToken = default);
    }

    public class AuthorizationApiClient : IAuthorizationApiClient
    {
        private readonly RestClient _client;

        public AuthorizationApiClient(System.Net.Http.HttpClient httpClient)
        {
            // Every path used below (UserProfiles and the two stores paths) goes through this
            // client, which is created with the api/ prefix.
            _client = new RestClient(httpClient, "api/");
        }

        public async Task<InStoreApiResponse<UserAccess>> GetUserAccess(CancellationToken cancellationToken = default)
        {
            var userProfileResponse = await _client.GetAsJsonAsync<UserProfile>("UserProfiles", cancellationToken);
            // Only a missing body is checked here, so a failed profile call that leaves Value null
            // is reported as UserProfileNotFound rather than with its own error.
            if (userProfileResponse.Value == null)
            {
                return new InStoreApiResponse<UserAccess>(userProfileResponse.CorrelationId, errorData: new InStoreApiErrorData
                {
                    Code = InStoreApiErrorCode.UserProfileNotFound,
                    HttpErrorMessage = "User profile not found"
                });
            }

            var userProfile = userProfileResponse.Value;

            InStoreApiResponse<IEnumerable<StoreInfo>> accessibleStoresResponse;
            // Users with access to all stores get the full store list by GET. Everyone else gets
            // only the stores named in their profile, sent by POST as store numbers.
            if (userProfile.UserPermissions.StoreAccess.Level == StoreAccessLevel.All)
            {
                accessibleStoresResponse = await _client.GetAsJsonAsync<IEnumerable<StoreInfo>>("stores", cancellationToken);
            }
            else
            {
                var request = new StoreInfoRequest { StoreNumbers = userProfile.UserPermissions.StoreAccess.Stores.Select(s => s.StoreNo) };
                accessibleStoresResponse = await _client.PostAsJsonAsync<IEnumerable<StoreInfo>>("stores/getbystorenumbers", request, cancellationToken);
            }

            // A failed store call passes its own error and correlation id through unchanged. A
            // successful call with no body becomes StoreNotFound.
            if (!accessibleStoresResponse.IsSuccess)
            {
                return new InStoreApiResponse<UserAccess>(accessibleStoresResponse.CorrelationId, accessibleStoresResponse.Error);
            }
            if (accessibleStoresResponse.Value == null)
            {
                return new InStoreApiResponse<UserAccess>(accessibleStoresResponse.CorrelationId, errorData: new InStoreApiErrorData
                {
                    Code = InStoreApiErrorCode.StoreNotFound,
                    HttpErrorMessage = "Accessible stores not found"
                });
            }

            var accessibleStores = accessibleStoresResponse.Value;

            var permissions = new List<UserPermission>();
            // Scoped permissions keep their own store access. All maps to AllStores and any other
            // level maps to SelectedStores, and StoreNumbers is null when the scope lists no
            // stores.
            userProfile.UserPermissions.ScopedPermissions.ForEach(p =>
            {
                if (CashierOperation.TryFromName(p.Permission, true, out var operation))
                {
                    permissions.Add(new UserPermission
                    {
                        CashierOperation = operation,
                        AccessLevel = p.StoreAccess.Level == StoreAccessLevel.All ? AccessLevel.AllStores : AccessLevel.SelectedStores,
                        StoreNumbers = p.StoreAccess.Stores?.Select(s => s.StoreNo)
                    });
                }
            });

            // Plain permissions take the profile-wide level and the numbers of the stores fetched
            // above. For example, with All access and stores 1 and 2 returned, each entry gets
            // AllStores with 1 and 2. Both loops append to one list, scoped entries first, so an
            // operation can appear twice.
            userProfile.UserPermissions.Permissions.ForEach(p =>
            {
                if (CashierOperation.TryFromName(p, true, out var operation))
                {
                    permissions.Add(new UserPermission
                    {
                        CashierOperation = operation,
                        AccessLevel =
                            userProfile.UserPermissions.StoreAccess.Level == StoreAccessLevel.All
                                ? AccessLevel.AllStores
                                : AccessLevel.SelectedStores,
                        StoreNumbers = accessibleStores.Select(x => x.StoreNo)
                    });
                }
            });

            // The success response carries the profile call's correlation id, not the store
            // call's.
            return new InStoreApiResponse<UserAccess>(userProfileResponse.CorrelationId, new UserAccess
            {
                AccessibleStores = accessibleStores,
                UserPermissions = permissions,
                Language = userProfile.Language,
                Region = userProfile.Region
            });
        }
    }
}
