/*
 * Count-group progress states with implicit values 0–2; New is the default.
 */
namespace InStoreBackend.Contracts.CountGroup
{
    public enum CountGroupStatus
    {
        New,
        InProgress,
        Paused
    }
}
