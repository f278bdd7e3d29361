/*
 * Describes what a user may do and where, plus their language and region.
 */
using System.Collections.Generic;
using InStoreBackend.Contracts.Stores;

namespace InStoreBackend.Contracts.Common
{
    public class UserAccess
    {
        /// <summary>
        /// Starts as an empty list, and Language and Region start empty, so a new instance has no
        /// null collections or strings except AccessibleStores.
        /// </summary>
        public List<UserPermission> UserPermissions { get; set; } = new();

        public IEnumerable<StoreInfo>? AccessibleStores { get; set; }

        public string Language { get; set; } = string.Empty;

        public string Region { get; set; } = string.Empty;
    }

    public class UserPermission
    {
        public CashierOperation CashierOperation { get; set; } = default!;

        public AccessLevel AccessLevel { get; set; }

        /// <summary>
        /// Null unless the caller sets it.
        /// </summary>
        public IEnumerable<int>? StoreNumbers { get; set; }
    }
}
