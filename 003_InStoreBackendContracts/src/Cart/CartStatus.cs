/*
 * Cart life-cycle states stored as a byte, starting at 1.
 */
namespace InStoreBackend.Contracts.Cart
{
    public enum CartStatus : byte
    {
        Active = 1,
        Submitted = 2,
        Deleted = 3,
        Paused = 4,
        Finished = 5,
        Failed = 6
    }
}
