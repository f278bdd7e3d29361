/*
 * Drives a searchable bottom sheet that lists stock at other stores. Searching narrows the
 * displayed collection from the full original list, and clearing restores that list. Both commands
 * act only when the original source is a List<StoreAvailableStock>.
 */
using CommunityToolkit.Maui.Views;
using InStoreApp.Resources;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.StockInfo;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Controls;
using Mopups.Services;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace InStoreApp.Bottomsheets.OtherStoreStock;

public class OtherStoreStockBottomsheetModel : CollectionBottomSheetViewModel
{
    public OtherStoreStockBottomsheetModel(
        IPopupService popupService,
        ILibConfig libConfig) : base(popupService, libConfig)
    {

    }
    public override string TitleText => LanguageService.Instance["OtherStores"];
    public UnitOfMeasure? UnitOfMeasure { get; set; }

    public override string PlaceholderText => LanguageService.Instance["Search_forStore"];

    public override Command SearchCommand => new Command(() =>
    {
        // A blank query returns early, so the current display stays as it is rather than being
        // reset.
        if (string.IsNullOrWhiteSpace(SearchText) || CollectionSourceOriginal is not List<StoreAvailableStock> original)
            return;
        // An integer query matches the store number only, so "12" finds store 12 but not stores
        // whose names contain "12".
        bool isNumber = int.TryParse(SearchText, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out int storeNo);
        // Stores with a null name never match a text query.
        var filtered = original
                .Where(s => isNumber ? s.StoreNo == storeNo : s.StoreName?.Contains(SearchText, StringComparison.InvariantCultureIgnoreCase) == true)
                .ToList();

        CollectionDisplay = filtered;
    });

    public override ICommand ClearSearchCommand => new Command(() =>
    {
        if (CollectionSourceOriginal is List<StoreAvailableStock> original)
        {
            CollectionDisplay = original;
        }
    });

}
