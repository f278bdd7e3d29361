/*
 * Storage key names; each key string equals its property name.
 */
namespace LibMobileMaui.Infrastructure.AppStorage;

public class StorageKeys
{
    public static string Environment => nameof(Environment);
}
