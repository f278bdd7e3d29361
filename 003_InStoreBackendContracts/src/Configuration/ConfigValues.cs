/*
 * Enums for configuration values: which login type to hide and how carts are ordered.
 */
namespace InStoreBackend.Contracts.Configuration
{
    public static class ConfigValues
    {
        public enum HideLoginType
        {
            None,
            Email,
            Cashier,
        }

        public enum CartOrdering
        {
            LatestOnBottom,
            LatestOnTop,
        }
    }
}
