/*
 * Groups transaction buttons under one category, with a localized heading for that category.
 */
using InStoreApp.Services.Language;

using InStoreBackend.Contracts.Common.Transactions;
using System;
using System.Collections.Generic;

namespace InStoreApp.Models.TransactionButtons;
public class TransactionButtonGroup
{
    public TransactionCategory TransactionCategory { get; init; }
    /// <summary>
    /// The heading is looked up under "Section_" plus the category name on every read, so it
    /// follows the current language.
    /// </summary>
    public string TransactionCategoryText => LanguageService.Instance[$"Section_{TransactionCategory}"];
    /// <summary>
    /// Defaults to an empty sequence, so a group built without buttons never returns null here.
    /// </summary>
    public IEnumerable<TransactionButtonModel> Buttons { get; init; } = Array.Empty<TransactionButtonModel>();
}
