/*
 * Drives a bottom sheet that lists storages, narrows them by category and search text, and adds a
 * picked storage to a prepare-shipment flow. The base view model's original collection is the
 * source; the category dropdown, search and clear commands each rebuild the displayed collection
 * from it through FilterStorages. A tapped item either joins the shipment held in the app's cart
 * state or first causes a new prepare shipment to be created, then the sheet is popped. A separate
 * command loads a storage's details and opens them in another bottom sheet.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.ShipmentStorageContent;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Shipment.Storages;
using InStoreApp.Pages.Transaction.StorageTransaction.Shipment.PrepareShipment;
using InStoreApp.Services.Language;
using InStoreApp.Services.StorageTransaction.PrepareShipment;
using InStoreApp.Services.StorageTransaction.Storage;
using InStoreBackend.Contracts.Storages;
using LibMobileMaui.Controls;
using LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Controls;
using Mopups.Interfaces;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Input;

namespace InStoreApp.Bottomsheets.StorageSearch;

public class StorageSearchBottomsheetModel : CollectionBottomSheetViewModel
{
    private readonly IAppState _appState;
    private readonly IPrepareShipmentService _prepareShipmentService;
    private readonly IStorageService _storageService;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;

    private DropdownItem _selectedSortingOption;

    public List<DropdownItem> SortingOptions { get; set; }
    /// <summary>
    /// Falls back to All when no option is selected or its Data is not a StorageCategoryFilter.
    /// </summary>
    public StorageCategoryFilter SelectedSortingOrder => (SelectedSortingOption?.Data is StorageCategoryFilter sortingOrder)
        ? sortingOrder
        : StorageCategoryFilter.All;

    public StorageSearchBottomsheetModel(IAppState appState,
        IPopupService popupService,
        IPrepareShipmentService prepareShipmentService,
        IStorageService storageService,
        INavigationService navigationService,
        ILibConfig libConfig) : base(popupService, libConfig)
    {
        _appState = appState;
        _prepareShipmentService = prepareShipmentService;
        _storageService = storageService;
        _navigationService = navigationService;
        _popupService = popupService;

        // Builds one dropdown item per enum value, with text looked up by a key such as
        // "StorageCategory_Returns". The enum value is kept in Data so SelectedSortingOrder can
        // read it back.
        SortingOptions = [.. Enum.GetValues<StorageCategoryFilter>().Select(x => new DropdownItem
        {
            Text = LanguageService.Instance[$"StorageCategory_{x}"],
            Data = x
        })];
    }

    public override string TitleText => LanguageService.Instance["AddStorage"];

    public DropdownItem SelectedSortingOption
    {
        get => _selectedSortingOption;
        set
        {
            // SetProperty returns false for an unchanged value, so reselecting the same option
            // does not refilter. Refiltering also needs the source to be a List of StorageModel.
            if (SetProperty(ref _selectedSortingOption, value) is false
                || CollectionSourceOriginal is not List<StorageModel> sourceCollection)
                return;

            CollectionDisplay = SearchWithFilter(sourceCollection);
        }
    }

    /// <summary>
    /// The getter builds a new command on each read.
    /// </summary>
    public ICommand ShowDetailsCommand => 
        new AsyncCommand<StorageModel>(async (StorageModel storage) =>
        {
            if (storage is null)
                return;

            // The details request is awaited through the popup service's loading indicator. A null
            // result ends the command without opening anything.
            StorageDetails details = await _popupService.LoadingIndicator(_storageService.GetStorageDetails(storage.ExternalIdentifier));
            if (details is null)
                return;

            await _popupService.PushAsync<ShipmentStorageContentBottomsheetModel>((pagemodel) =>
            {
                // The title is a hash followed by the identifier, so identifier 42 gives "#42".
                pagemodel.TitleText = $"#{details.Storage.ExternalIdentifier}";
                pagemodel.StorageDetails = StorageDetailsModel.FromStorageDetails(details);
            });
        });

    public override ICommand ItemClickCommand => 
        new AsyncCommand<StorageModel>(async (StorageModel storage) =>
        {
            if (storage is null)
                return;

            // A non-null cart state means a prepare shipment already exists to add to. Otherwise
            // one must be created before the storage can be added.
            if (_appState.Cart.State is not null)
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    await AddStorageToPrepareShipment(storage);
                });
            }
            else
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    await CreatePrepareShipmentAndAddStorage(storage);
                });
            }
        });

    public async Task CreatePrepareShipmentAndAddStorage(StorageModel storage)
    {
        // Adding and navigating happen only when creation reports success. On false the sheet
        // stays open and nothing is added.
        if (await _prepareShipmentService.CreateNewPrepareShipment())
        {
            await AddStorageToPrepareShipment(storage);
            await _navigationService.NavigateTo<PrepareShipmentPageModel>();
        }
    }

    public async Task AddStorageToPrepareShipment(StorageModel storage)
    {
        await _prepareShipmentService.AddStorageToPrepareShipment(storage.ExternalIdentifier);
        // Popping here closes the sheet. On the create path this pop runs before the navigation to
        // the prepare-shipment page.
        await _popupService.PopAsync();
    }


    public override Command SearchCommand => new(() =>
    {
        // A blank search does nothing, so the displayed list and HasSearched stay as they were.
        if (string.IsNullOrWhiteSpace(SearchText)
            || CollectionSourceOriginal is not List<StorageModel> sourceCollection)
            return;

        HasSearched = true;

        var result = SearchWithFilter(sourceCollection);
        if (result is not null)
            CollectionDisplay = result;
    });

    public override ICommand ClearSearchCommand => new Command(() =>
    {
        if (CollectionSourceOriginal is not List<StorageModel> sourceCollection)
            return;

        // Shows the whole source list under the current category filter, without matching it
        // against the search text.
        CollectionDisplay = [.. FilterStorages(sourceCollection, SelectedSortingOrder)];
    });

    /// <summary>
    /// Applies the category filter first, then keeps storages whose identifier, formatted in the
    /// invariant culture, or whose non-null description contains the search text, ignoring case.
    /// For example, the search "12" matches identifier 3120.
    /// </summary>
    private List<StorageModel> SearchWithFilter(List<StorageModel> storageCollection) =>
        [.. FilterStorages(storageCollection, SelectedSortingOrder)
        .Where(x => x is StorageModel storage
            && (storage.ExternalIdentifier.ToString(CultureInfo.InvariantCulture)
            .Contains(SearchText, StringComparison.CurrentCultureIgnoreCase)
            || (storage.Description is not null && storage.Description.Contains(SearchText, StringComparison.CurrentCultureIgnoreCase))))];

    /// <summary>
    /// The categories the sheet can filter by, and so the ones fetched for it.
    /// </summary>
    public static readonly StorageCategory[] StorageCategories = [StorageCategory.Returns, StorageCategory.Repairs, StorageCategory.InternalRepairs];

    /// <summary>
    /// For the specific categories the result is a lazy Where sequence, so callers turn it into a
    /// list with a collection spread.
    /// </summary>
    public static IEnumerable<StorageModel> FilterStorages(IEnumerable<StorageModel> storages, StorageCategoryFilter filter)
    {
        // Returns keeps units in the Returns category. Any filter value not listed here
        // falls through to the full, unfiltered sequence.
        return filter switch
        {
            StorageCategoryFilter.All => storages,
            StorageCategoryFilter.Returns => storages.Where(x => x.StorageCategory.StorageCategory is StorageCategory.Returns),
            StorageCategoryFilter.Repairs => storages.Where(x => x.StorageCategory.StorageCategory is StorageCategory.Repairs),
            StorageCategoryFilter.InternalRepairs => storages.Where(x => x.StorageCategory.StorageCategory is StorageCategory.InternalRepairs),
            _ => storages,
        };
    }
}
