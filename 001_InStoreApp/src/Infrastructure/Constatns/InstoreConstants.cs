/*
 * Compile-time constants shared across the app: a post-cart delay, a quick-action cap, and an
 * inactivity timeout.
 */
namespace InStoreApp.Infrastructure.Constatns;

public static class InstoreConstants
{
    public const int DelayAfterCartFinish = 5000;

    public const int MaxQuickActionsCount = 5;
    public const int InactivityTimeoutMinutes = 10;
}
