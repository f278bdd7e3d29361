/*
 * Defines six static lists that sort transaction types into overlapping groups, such as price,
 * promotion price, no quantity, predefined quantity and stocktaking. Readonly fixes only each
 * field's reference, so the lists themselves can still be changed at run time.
 */
using InStoreBackend.Contracts.Common;

namespace InStoreApp.Infrastructure.Constatns;

public static class TransactionTypeGroups
{
    /// <summary>
    /// PricingNote is the only entry here that is missing from TransactionWithPromotionPrice.
    /// </summary>
    public static readonly List<TransactionType> TransactionWithPrice =
    [
        TransactionType.Ardelio_Pricing,
        TransactionType.JustInLabel_Pricing,
        TransactionType.PricingNote,
        TransactionType.ARC_Pricing,
        TransactionType.Aura_Pricing,
        TransactionType.ONTI_Pricing,
        TransactionType.PromotionPriceFlyer
    ];

    /// <summary>
    /// Every entry here also appears in TransactionWithPrice.
    /// </summary>
    public static readonly List<TransactionType> TransactionWithPromotionPrice =
    [
        TransactionType.Ardelio_Pricing,
        TransactionType.JustInLabel_Pricing,
        TransactionType.PromotionPriceFlyer,
        TransactionType.ARC_Pricing,
        TransactionType.Aura_Pricing,
        TransactionType.ONTI_Pricing
    ];

    public static readonly List<TransactionType> TransactionWithoutQuantity =
    [
        TransactionType.Ardelio_SyncApply,
        TransactionType.Ardelio_SyncCheck,
        TransactionType.JustInLabel_SyncApply,
        TransactionType.JustInLabel_SyncCheck,
        TransactionType.Pallet_Available,
        TransactionType.ARC_SyncApply,
        TransactionType.Aura_SyncApply,
        TransactionType.ONTI_SyncApply
    ];

    /// <summary>
    /// Each entry is a SyncApply type that is also in TransactionWithoutQuantity.
    /// </summary>
    public static readonly List<TransactionType> TransactionWithInformationButton =
    [
        TransactionType.ARC_SyncApply,
        TransactionType.Aura_SyncApply,
        TransactionType.ONTI_SyncApply
    ];

    /// <summary>
    /// Every entry is also in TransactionWithPrice, which leaves Ardelio, JustInLabel and flyer
    /// pricing without a predefined quantity.
    /// </summary>
    public static readonly List<TransactionType> TransactionWithPredefinedQuantity =
    [
        TransactionType.PricingNote,
        TransactionType.ARC_Pricing,
        TransactionType.Aura_Pricing,
        TransactionType.ONTI_Pricing
    ];


    /// <summary>
    /// No availability or difference-check type listed here appears in any other group.
    /// </summary>
    public static readonly List<TransactionType> StocktakingTransactions =
    [
        TransactionType.Ardelio_Availability,
        TransactionType.Ardelio_DifferenceCheck,
        TransactionType.ARC_Availability,
        TransactionType.Aura_Availability,
        TransactionType.JustInLabel_DifferenceCheck,
        TransactionType.ONTI_Availability,
        TransactionType.Pallet_DifferenceCheck
    ];
}
