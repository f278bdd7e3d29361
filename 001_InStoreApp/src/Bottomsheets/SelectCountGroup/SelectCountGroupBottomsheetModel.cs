/*
 * Backs a bottom sheet that lists count groups, lets the user search them by name or reorder them,
 * and starts counting on a tapped group. The base collection view model holds the full list in
 * CollectionSourceOriginal and the visible list in CollectionDisplay. Search, clear and sort
 * changes each rebuild CollectionDisplay from the original list. Search filters without sorting,
 * while clear and sort changes show all items in the selected order. A tapped group opens the
 * count group page and closes this popup only when the service reports that counting started.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Pages.Transaction.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroup;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.CountGroup;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Controls;

namespace InStoreApp.Bottomsheets.SelectCountGroup
{
    public class SelectCountGroupBottomsheetModel : CollectionBottomSheetViewModel
    {
        private readonly ICountGroupService _countGroupService;
        private readonly INavigationService _navigationService;
        private readonly IPopupService _popupService;
        private DropdownItem _selectedSortingOption;

        public SelectCountGroupBottomsheetModel(
            ICountGroupService countGroupService,
            INavigationService navigationService,
            IPopupService popupService,
            ILibConfig libConfig) : base(popupService, libConfig)
        {
            _countGroupService = countGroupService;
            _navigationService = navigationService;
            _popupService = popupService;

            // Builds one dropdown entry per enum value. Each label is looked up by the key
            // "SelectCountGroupFilter_" plus the value's name, and Data keeps the enum value that
            // SelectedSortingOrder reads back.
            SortingOptions = [.. Enum.GetValues<SelectCountGroupFilter>().Select(x => new DropdownItem { Text = LanguageService.Instance[$"SelectCountGroupFilter_{x}"], Data = x })];
        }

        /// <summary>
        /// A new Command is created on each read of this property. Clearing does nothing unless the
        /// original source is exactly a List of CountGroupHeader, while search and sorting accept
        /// any IEnumerable.
        /// </summary>
        public override ICommand ClearSearchCommand =>
            new Command(() =>
            {
                if (CollectionSourceOriginal is not List<CountGroupHeader> collection) return;

                CollectionDisplay = [.. SortItems(collection, SelectedSortingOrder)];
            });

        public override string TitleText => LanguageService.Instance["SelectList"];

        public override string PlaceholderText => $"{LanguageService.Instance["Search_CountGroups"]}...";

        public override Command SearchCommand =>
             new(() =>
             {
                 if (CollectionSourceOriginal is not IEnumerable<CountGroupHeader> countGroups) return;

                 HasSearched = true;

                 // Blank or whitespace-only text shows every group. Otherwise names are matched as
                 // substrings ignoring case under the current culture, so "aisle" matches "Aisle
                 // 3". Results keep the source order, not the selected sort.
                 if (string.IsNullOrWhiteSpace(SearchText))
                     CollectionDisplay = [.. countGroups];
                 else
                     CollectionDisplay = [.. countGroups.Where(x => x.Name.Contains(SearchText, StringComparison.CurrentCultureIgnoreCase))];
             });

        public override ICommand ItemClickCommand =>
             new AsyncCommand<CountGroupHeader>(async (countGroup) =>
             {
                 if (countGroup is null) return;

                 var isCountGroupStarted = await _countGroupService.StartCounting(countGroup);

                 // On a false result nothing navigates and the sheet stays open.
                 if (isCountGroupStarted)
                 {
                     await _navigationService.NavigateTo<CountGroupPageModel>(showError: true);

                     await _popupService.PopAsync(animate: true);
                 }
             });

        public List<DropdownItem> SortingOptions { get; set; }

        public DropdownItem SelectedSortingOption
        {
            get => _selectedSortingOption;
            set
            {
                // SetProperty returns false when the value is unchanged, so re-selecting the same
                // option skips re-sorting.
                if (!SetProperty(ref _selectedSortingOption, value))
                    return;

                if (CollectionSourceOriginal is not IEnumerable<CountGroupHeader> collection)
                    return;

                CollectionDisplay = [.. SortItems(collection, SelectedSortingOrder)];
            }
        }

        /// <summary>
        /// Falls back to CreatedDate when no option is selected or its Data is not a
        /// SelectCountGroupFilter.
        /// </summary>
        private SelectCountGroupFilter SelectedSortingOrder => SelectedSortingOption?.Data is SelectCountGroupFilter selectCountGroupFilter ? selectCountGroupFilter : SelectCountGroupFilter.CreatedDate;

        /// <summary>
        /// Orders ascending, with names compared case-insensitively under the current culture. An
        /// enum value with no case here returns the items unchanged.
        /// </summary>
        private static IEnumerable<CountGroupHeader> SortItems(IEnumerable<CountGroupHeader> items, SelectCountGroupFilter order) => order switch
        {
            SelectCountGroupFilter.CreatedDate => items.OrderBy(x => x.CreatedDate),
            SelectCountGroupFilter.CountGroupName => items.OrderBy(x => x.Name, StringComparer.CurrentCultureIgnoreCase),
            _ => items,
        };
    }
}
