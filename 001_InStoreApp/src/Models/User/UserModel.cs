/*
 * Carries the signed-in user's identity, display details, accessible stores, permissions and
 * cashier number.
 */
using System.Collections.Generic;
using InStoreApp.Models.Store;
using InStoreBackend.Contracts.Common;

namespace InStoreApp.Models.User;
public class UserModel
{
    public string TenantId { get; set; }
    public string UserName { get; set; }
    public string DisplayName { get; set; }
    public string Initials { get; set; }

    public IEnumerable<StoreModel> AccessibleStores { get; set; }
    public List<UserPermission> Permissions { get; set; }
    public string CashierNumber { get; set; }
}
