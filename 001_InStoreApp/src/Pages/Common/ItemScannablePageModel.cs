using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemCode;
using InStoreBackend.Contracts.Common.Transactions;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.ApplicationModel;
using InStoreApp.Pages.Scanner;
using InStoreApp.Pages.ItemDetails;

namespace InStoreApp.Pages.Common;

/// <summary>
/// Base page model for pages that react to item scans. Scans come from two places: the hardware
/// scanner event, and the scanner page that ScanCommand opens as a modal. Both feed
/// HandleItemScanned, which fetches the item details behind a loading indicator and opens the item
/// details page when details are found. Derived pages must call OnAppearing and OnDisappearing in
/// pairs so that only a visible page listens to the scanner.
/// </summary>
public abstract class ItemScannablePageModel : ObservableObject, IPageLifecycleAware
{
    private readonly IScannerService _scanner;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;
    private readonly IItemDetailsService _itemDetailsService;
    private readonly IItemIdentifierResolver _itemIdentifierResolver;

    protected ItemScannablePageModel(
        IScannerService scannerService,
        INavigationService navigationService,
        IPopupService popupService,
        IItemDetailsService itemDetailsService,
        IItemIdentifierResolver itemIdentifierResolver)
    {
        _scanner = scannerService;
        _navigationService = navigationService;
        _popupService = popupService;
        _itemDetailsService = itemDetailsService;
        _itemIdentifierResolver = itemIdentifierResolver;
    }

    /// <summary>
    /// A new command is built on every read of this property. The scanner page model is configured
    /// before the modal is shown by setting the command it runs on scanned text.
    /// </summary>
    public virtual AsyncCommand ScanCommand => new AsyncCommand(async () =>
    {
        await _navigationService.PushModal<ScannerPageModel>(model =>
        {
            model.ProcesScanTextCommand = new AsyncCommand<string>(async (scanData) =>
            {
                // The scan is handled on the main thread because handling shows a popup and
                // navigates.
                await MainThread.InvokeOnMainThreadAsync(async () =>
                {
                    await HandleItemScanned(scanData);
                });

                // The scanner view closes only after handling has finished.
                model.CloseViewCommand.Execute(null);
            });
        }, true);
    });

    public virtual void OnAppearing()
    {
        // Subscribing twice without unsubscribing in between attaches the handler twice, and then
        // each scan is handled twice.
        _scanner.OnItemScanned += ScannerService_OnItemScanned;
    }

    public virtual void OnDisappearing()
    {
        _scanner.OnItemScanned -= ScannerService_OnItemScanned;
    }

    private void ScannerService_OnItemScanned(object sender, ItemScanned e)
    {
        // The event handler returns void, so the task is fired without being awaited.
        HandleItemScanned(e.Data).SafeFireAndForget();
    }

    protected virtual async Task HandleItemScanned(string scanData, TransactionType? transactionType = null)
    {
        // A null scan is ignored and shows no loading indicator.
        if (scanData is null)
        {
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            // Whatever salesCode comes out of this call is passed on to the details lookup,
            // whether or not the scan was recognized.
            _itemIdentifierResolver.IsEComUrl(scanData, out var salesCode);
            var itemDetails = await _itemDetailsService.GetItemDetailsFromScan(scanData, salesCode);
            // When the lookup returns null, the indicator closes and the page stays where it is.
            if (itemDetails is not null)
            {
                await _navigationService.NavigateTo<ItemDetailsPageModel>(null, true);
            }
        }, 150);
    }
}
