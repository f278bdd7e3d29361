namespace InStoreApp.Infrastructure.Constants;

using InStoreBackend.Contracts.Common.Transactions;

public static class InstoreConstants
{
    public const int DelayAfterCartFinish = 5000;
    /// <summary>
    /// Given in seconds: 180 is three minutes.
    /// </summary>
    public const int MaxApiClientTimeoutSeconds = 180;

    /// <summary>
    /// This is the standard .NET "N2" format: two decimals with group separators. For example,
    /// 1234.5 becomes 1,234.50 under en-US.
    /// </summary>
    public const string DecimalNumberFormat = "N2";
    /// <summary>
    /// Given in minutes: 3 means 180 seconds before the access token expires.
    /// </summary>
    public const int AdvanceTimeToRefreshTokenMinutes = 3;
}

/// <summary>
/// A type can belong to several groups. None of this app's transaction types is in any group yet.
/// </summary>
public static class TransactionTypeGroups
{
    public static readonly List<TransactionType> TransactionWithPrice =
    [
    ];

    public static readonly List<TransactionType> TransactionWithPromotionPrice =
    [
    ];

    /// <summary>
    /// Types for which no item quantity applies.
    /// </summary>
    public static readonly List<TransactionType> TransactionWithoutQuantity =
    [
    ];

    public static readonly List<TransactionType> TransactionWithInformationButton =
    [
    ];

    public static readonly List<TransactionType> TransactionWithPredefinedQuantity =
    [
    ];

    public static readonly List<TransactionType> StocktakingTransactions =
    [
    ];
}
