/*
 * Goods-receival progress states with implicit values 0–2; New is the default.
 */
namespace InStoreBackend.Contracts.GoodsReceival
{
    public enum GoodsReceivalStatus
    {
        New,
        InProgress,
        Paused,
    }
}
