/*
 * Lets the user filter count group headers by name and pick one from a bottom sheet. Search and
 * clear both rebuild CollectionDisplay as a new list taken from CollectionSourceOrginal, so the
 * source itself is never changed. Picking a group starts counting under a loading indicator, opens
 * the count group page only when starting succeeds, and then closes the popup in either case.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Pages.ItemTransaction.Inventory.Stocktaking.CountGroup.CountGroup;
using InStoreApp.Services.ItemTransaction.CountGroup;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.CountGroup;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Controls;
using Mopups.Interfaces;
using System.Windows.Input;
using static InStoreApp.Services.ItemTransaction.ItemService;

namespace InStoreApp.Bootomsheets.SelectCountGroup;

public partial class SelectCountGroupBottomsheetModel : CollectionBottomSheetViewModel
{
    private readonly ICountGroupService countGroupService;
    private readonly INavigationService navigationService;
    private readonly IPopupService popupService;

    public SelectCountGroupBottomsheetModel(ICountGroupService countGroupService, INavigationService navigationService, IPopupService popupService)
    {
        this.countGroupService = countGroupService;
        this.navigationService = navigationService;
        this.popupService = popupService;
    }

    public override ICommand ClearSearchCommand => new Command(() =>
    {
        // Clear acts only when the source is a List of CountGroupHeader, which is stricter than
        // the enumerable check in search; any other source leaves the display unchanged.
        if (CollectionSourceOrginal is not List<CountGroupHeader> fromList)
        {
            return;
        }
        CollectionDisplay = fromList.ToList();
    });

    public override string Header => LanguageService.Instance["SelectList"];

    public override Command SearchCommand => new Command(() =>
    {
        if (CollectionSourceOrginal is not IEnumerable<CountGroupHeader> fromList)
        {
            return;
        }
        // Empty or whitespace-only search text shows every header again.
        if (string.IsNullOrWhiteSpace(SearchText))
        {
            CollectionDisplay = new List<CountGroupHeader>(fromList);
            return;
        }
        // string.Contains is ordinal and case-sensitive, so the search "Shelf" matches "Shelf A"
        // but not "shelf a".
        CollectionDisplay = new List<CountGroupHeader>(fromList.Where(x => x.Name.Contains(SearchText)));
    });

    public override ICommand ItemClickCommand => new AsyncCommand<CountGroupHeader>(async (countGroup) =>
    {
        if(countGroup == default)
        {
            return;
        }
        await popupService.LoadingIndicator(async () =>
        {
            if(await countGroupService.StartCounting(countGroup))
            {
                await navigationService.NavigateTo<CountGroupPageModel>();
            }
        });
        // Runs after the loading indicator finishes, so the sheet closes even when StartCounting
        // returns false and no navigation happened.
        await popupService.PopAsync();
    });
}
