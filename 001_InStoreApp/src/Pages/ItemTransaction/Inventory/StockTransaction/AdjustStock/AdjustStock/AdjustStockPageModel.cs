/*
 * Runs the stock-adjustment cart screen. Every add, change or delete is sent to
 * IAdjustStockService using the line's GTIN and, for changes, a quantity value. The commands never
 * set Cart themselves. Cart and DisplayedLines change only when the app-state subscription made in
 * Initialize delivers a new state. Items arrive either from the hardware scanner event or from a
 * modal scan page, which writes SearchText and then runs AddItemCommand.
 */
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.StockAdjustment;
using InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.AdjustStock.AdjustStockFinish;
using InStoreApp.Pages.Scan;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.AdjustStock;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.Language;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Infrastructure.PopupService.BottomSheets;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Mopups.Interfaces;

namespace InStoreApp.Pages.ItemTransaction.Inventory.StockTransaction.AdjustStock.AdjustStock;

public class AdjustStockPageModel : ItemTransactionPageModel
{
    private IAdjustStockService _adjustStockService;
    private readonly INavigationService _navigationService;
    private readonly IAppState _appState;
    private readonly IPopupService _popupService;
    private readonly IItemDetailsService _itemDetailsService;
    /// <summary>
    /// Starts as an empty list, so bindings have a non-null collection before the first cart state
    /// arrives.
    /// </summary>
    private IList<StockAdjustmentCartLineModel> _displayedLines;

    public AdjustStockPageModel(IAppState appState, IItemDetailsService itemDetailsService, IAdjustStockService adjustStockService,
        INavigationService navigationService, IPopupService popupService, IScannerService scanner, 
        IQuickActionsManager quickActionsManager) : base(appState, scanner, navigationService, popupService, itemDetailsService, quickActionsManager)
    {
        _adjustStockService = adjustStockService;
        _navigationService = navigationService;
        _appState = appState;
        _popupService = popupService;
        _itemDetailsService = itemDetailsService;
        _displayedLines = new List<StockAdjustmentCartLineModel>();
    }

    public override string Title => LanguageService.Instance["Transaction_AdjustStock"];
    public override string Action => LanguageService.Instance["Action_Counted"];

    public IList<StockAdjustmentCartLineModel> DisplayedLines
    {
        get => _displayedLines;
        set => SetProperty(ref _displayedLines, value);
    }

    /// <summary>
    /// Hides the base Cart and casts the shared _cart field, so reading it throws if _cart holds a
    /// different cart type. The setter refreshes DisplayedLines only when SetProperty reports a
    /// real change, so assigning the same instance raises nothing.
    /// </summary>
    public new StockAdjustmentCartModel Cart
    {
        get => (StockAdjustmentCartModel)_cart;
        set
        {
            if (SetProperty(ref _cart, value)) DisplayedLines = Cart.Lines;
        }
    }

    /// <summary>
    /// Each read builds a new command. OnDisappearing runs before the navigation to root, so page
    /// teardown happens while this page is still current.
    /// </summary>
    public override AsyncAwaitBestPractices.MVVM.AsyncCommand BackCommand => new(async () =>
    {
        OnDisappearing();
        await _navigationService.GoBackToRoot(true);
    });

    /// <summary>
    /// Sends whatever SearchText holds with quantity 1, so ProcessScanText must set SearchText
    /// before running this command.
    /// </summary>
    public override AsyncAwaitBestPractices.MVVM.AsyncCommand AddItemCommand => new(
        async () => { await _adjustStockService.AddItemToStockAdjustment(SearchText, 1); });

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand ScanCommand => new(OnScanning);

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand DeleteCartCommand => new(async () =>
    {
        // A null popup result counts as a refusal. The service delete runs only after
        // confirmation, and the page goes back only if that delete returns true.
        if (await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"],
                LanguageService.Instance["CancelCartMessage_AdjustStock"],
                LanguageService.Instance["Ok"],
                LanguageService.Instance["Close"]) ?? false)
            if (await _adjustStockService.DeleteStockAdjustment())
                await BackCommand.ExecuteAsync();
    });

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand FinishCartCommand => new(async () =>
    {
        // if the cart has no lines, show a warning and leave.
        if (Cart.Lines.Count == 0)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"],
                LanguageService.Instance["EmptyCartMessage_AdjustStock"], LanguageService.Instance["Ok"]);
            return;
        }

        // Runs only for a cart with lines. The navigation is wrapped in the loading indicator, so
        // the user sees progress while the finish page loads.
        await _popupService.LoadingIndicator(async () =>
        {
            await _navigationService.NavigateTo<AdjustStockFinishPageModel>();
        });
    });

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand<CartLineModel> IncreaseCartLineQuantityCommand => new(
        async cartLineModel =>
        {
            if (cartLineModel == null) return;
            await _popupService.LoadingIndicator(async () =>
            {
                // The second argument is the line's QuantityDiff plus one, not a bare increment.
                // For example, a line with a diff of 2 sends 3.
                await _adjustStockService.AddItemToStockAdjustment(cartLineModel.Gtin,
                    cartLineModel.Quantity.QuantityDiff + 1);
            });
        });

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand<CartLineModel> DecreaseCartLineQuantityCommand =>
        new(async cartLineModel =>
        {
            if (cartLineModel == null) return;

            // if position is 0 and current value is 1, delete the item instead of reducing to 0.
            if (cartLineModel.Quantity.Quantity == 1 && cartLineModel.Quantity.QuantityDiff == 0)
            {
                await _popupService.LoadingIndicator(async () => { await DeleteItemCommand.ExecuteAsync(cartLineModel); });
            }
            else
            {
                // Sends QuantityDiff minus one. For example, Quantity 5 with diff 0 sends -1, and
                // Quantity 1 with diff 2 sends 1.
                await _popupService.LoadingIndicator(async () =>
                {
                    await _adjustStockService.AddItemToStockAdjustment(cartLineModel.Gtin,
                        cartLineModel.Quantity.QuantityDiff - 1);
                });
            }
        });

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand<CartLineModel> SetCartLineQuantityCommand =>
        new(async cartLineModel =>
        {
            // we also won't do anything if we didn't operate any change.
            if (cartLineModel == null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity) return;

            // if new value is 0, delete item immediatly.
            if (cartLineModel.Quantity.NewQuantity == 0)
            {
                await _popupService.LoadingIndicator(async () => { await DeleteItemCommand.ExecuteAsync(cartLineModel); });
            }
            else
            {
                // otherwise, set to the new value.
                await SetNewQuanity(cartLineModel);
            }
        });

    /// <summary>
    /// Passes the line's QuantityDiff to the service rather than NewQuantity.
    /// </summary>
    private Task SetNewQuanity(CartLineModel cartLineModel)
    {
        return _popupService.LoadingIndicator(
            async () =>
            {
                await _adjustStockService.AddItemToStockAdjustment(cartLineModel.Gtin,
                    cartLineModel.Quantity.QuantityDiff);
            });
    }


    /// <summary>
    /// Keeps the base class's buttons and adds a delete button to them. If the base returns null, a
    /// list holding only the delete button is returned instead.
    /// </summary>
    public List<BottomSheetButtonModel> CreateBottomSheetButtons(CartLineModel cartLineModel)
    {
        var buttons = base.CreateBottomSheetButtons(cartLineModel);
       var deletebutton = new BottomSheetButtonModel()
            {
                IconFont = "\ue872",
                IconColor = AppColors.PrimaryDefault,
                Text = LanguageService.Instance["DeleteItem"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    await DeleteItemCommand.ExecuteAsync(cartLineModel);
                    // Closes the bottom sheet after the delete finishes.
                    await _popupService.PopAsync(true);
                })
            };
        if (buttons != null)
        {
            buttons.Add(deletebutton);
            return buttons;
        }
        
        return new List<BottomSheetButtonModel>()
        {
            deletebutton
        };
    }

    public override AsyncAwaitBestPractices.MVVM.AsyncCommand<CartLineModel> ItemSettingsCommand => new(
        async cartLineModel =>
        {
            if (cartLineModel == null) return;

            // The bottom sheet is filled from this class's CreateBottomSheetButtons, so every
            // line's sheet offers delete.
            await _popupService.PushAsync<ActionsBottomSheetViewModel>((actionModel) =>
            {
                actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
            });
        });

    /// <summary>
    /// Removes the line by GTIN. Decrease, set-quantity and the bottom sheet all reuse this
    /// command. The first two wrap it in a second loading indicator around its own.
    /// </summary>
    public override AsyncAwaitBestPractices.MVVM.AsyncCommand<CartLineModel> DeleteItemCommand => new(async cartLine =>
    {
        if (cartLine == null) return;
        await _popupService.LoadingIndicator(async () =>
        {
            await _adjustStockService.DeleteItemFromStockAdjustment(cartLine.Gtin);
        });
    });

    public override void Initialize()
    {
        // Disposing the earlier subscription first means repeated Initialize calls leave one
        // handler, not several that each set Cart.
        CartSubscription?.Dispose();
        CartSubscription = _appState.Cart.StateChanged.Subscribe(state =>
        {
            // Null states are ignored, so Cart keeps its last value.
            if (state.State == null) return;
            // The cast throws if the app state holds a cart of another type.
            Cart = (StockAdjustmentCartModel)state.State;
        });
    }

    /// <summary>
    /// Hardware scan handler. A null e.Data is skipped, and each scan adds quantity 1. The handler
    /// returns void, so the service call is fire-and-forget, and the scan event does not wait for
    /// it to finish.
    /// </summary>
    public override void ScannerOnOnItemScanned(object sender, ItemScanned e)
    {
        var searchResult = e.Data;
        if (searchResult != null)
            _popupService.LoadingIndicator(async () =>
            {
                await _adjustStockService.AddItemToStockAdjustment(searchResult, 1);
            }).SafeFireAndForget();
    }
    
    private async Task OnScanning()
    {
        // Opens the scan page modally. SetupScanPage runs on the new page model to attach this
        // page's callbacks.
        await _navigationService.PushModal<ScanPageModel>(SetupScanPage);
    }
    
    private void SetupScanPage(ScanPageModel pagemodel)
    {
            // The scan page's back action pops the modal, and each scanned string is routed into
            // ProcessScanText.
            pagemodel.BackToAfterScanningCommand = new Command(CleanupScanPage);
            pagemodel.ProcesScanTextCommand = new AsyncAwaitBestPractices.MVVM.AsyncCommand<string>(ProcessScanText);
    }

    private void CleanupScanPage()
    {
        // Pushes the modal pop onto the main thread, since the scan page may call back from
        // another thread.
        MainThread.BeginInvokeOnMainThread(HandleBackFromScanning);
    }

    private void HandleBackFromScanning()
    {
        _navigationService.PopModal().SafeFireAndForget();
    }

    private async Task ProcessScanText(string scanString)
    {
        if (scanString == null) return;
        // SearchText must be set before AddItemCommand runs, because that command reads
        // SearchText. Null scans stop earlier and add nothing.
        SearchText = scanString;
        await AddItemCommand.ExecuteAsync();
    }
}
