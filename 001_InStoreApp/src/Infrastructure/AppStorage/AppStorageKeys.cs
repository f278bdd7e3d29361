/*
 * Extends StorageKeys with app-specific key names for app storage; the fake log out removes the
 * UserConfiguration entry.
 */
using LibMobileMaui.Infrastructure.AppStorage;

namespace InStoreApp.Infrastructure.AppStorage;

public class AppStorageKeys : StorageKeys
{
    public const string Language = "Language";
    public const string MainIdentifier = "MainIdentifier";
    public const string UserConfiguration = "UserConfiguration";
    public const string TenantId = "TenantId";
    public const string StoreInfo = "StoreInfo";
}
