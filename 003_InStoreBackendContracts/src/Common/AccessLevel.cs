/*
 * Whether a permission covers all stores or only listed ones.
 */
namespace InStoreBackend.Contracts.Common
{
    public enum AccessLevel
    {
        AllStores = 0,
        SelectedStores = 1
    }
}
