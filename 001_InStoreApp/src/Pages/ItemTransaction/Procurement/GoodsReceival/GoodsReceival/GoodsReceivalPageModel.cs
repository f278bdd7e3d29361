/*
 * Backs a goods-receival cart page. It keeps the shown cart in step with the app state and sends
 * user and scanner actions to the goods receival service. Initialize subscribes to cart state
 * changes, and each non-null state replaces Cart, which also refreshes DisplayedLines. The add,
 * quantity and delete commands only call AddItemToGoodsReceival or DeleteItemFromGoodsReceival,
 * mostly inside the popup service's loading indicator. The page model never edits the lines
 * itself, so updated lines reach the page only through the state subscription. Items scanned
 * through the scanner event or the modal scan page go into the same add path with quantity one.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Models.Cart;
using InStoreApp.Models.GoodsReceival;
using InStoreApp.Pages.Scan;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemDetails;
using InStoreApp.Services.ItemTransaction.GoodsReceival;
using InStoreApp.Services.Language;
using InStoreApp.Infrastructure.State;
using Microsoft.Maui.ApplicationModel;
using LibMobileMaui.Infrastructure.AppState;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using LibMobileMaui.Infrastructure.PopupService.BottomSheets;
using LibMobileMaui.Infrastructure.PopupService.Popups.Default;
using System.Diagnostics.CodeAnalysis;
using System.Reactive.Linq;
using System.Runtime.CompilerServices;
using AsyncAwaitBestPractices;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceival.GoodsReceival;

public class GoodsReceivalPageModel : ItemTransactionPageModel
{
    #region Fields, Properties and Indexers

    private IGoodsReceivalService _goodsReceivalService;
    private readonly IAppState _appState;
    private readonly IScannerService _scanner;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;
    /// <summary>
    /// Starts as an empty list so bindings have a non-null list before the first cart state
    /// arrives.
    /// </summary>
    private IList<GoodsReceivalCartLineModel> _displayedLines;

    public GoodsReceivalPageModel(IAppState appState, IItemDetailsService itemDetailsService,
        IGoodsReceivalService goodsReceivalService, INavigationService navigationService, IPopupService popupService, IScannerService scanner, IQuickActionsManager quickActionsManager)
        : base(appState, scanner, navigationService, popupService, itemDetailsService, quickActionsManager)
    {
        _goodsReceivalService = goodsReceivalService;
        _appState = appState;
        _scanner = scanner;
        _navigationService = navigationService;
        _popupService = popupService;

        _displayedLines = new List<GoodsReceivalCartLineModel>();
    }

    public override string Title => LanguageService.Instance["Transaction_GoodsReceival"];

    public override string Action => LanguageService.Instance["Action_Received"];

    /// <summary>
    /// Hides the base Cart with new and casts the shared base field _cart; a cart of another type
    /// makes the getter throw InvalidCastException.
    /// </summary>
    public new GoodsReceivalCartModel Cart
    {
        get => (GoodsReceivalCartModel)_cart;
        set
        {
            // DisplayedLines is refreshed only when SetProperty reports a change, so assigning the
            // same cart instance again leaves the displayed list untouched.
            if (SetProperty(ref _cart, value))
            {
                DisplayedLines = Cart.Lines;
            }
        }
    }

    public IList<GoodsReceivalCartLineModel> DisplayedLines
    {
        get => _displayedLines;
        set => SetProperty(ref _displayedLines, value);
    }

    /// <summary>
    /// Each read of these command properties builds a new AsyncCommand, so the calls inside this
    /// class to DeleteItemCommand, AddItemCommand and BackCommand each get a fresh instance.
    /// </summary>
    public override AsyncCommand FinishCartCommand => new(async () =>
    {

        // An empty cart shows an error popup instead of opening the finish page.
        if (Cart.Lines.Count == 0)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_GoodsReceival"], LanguageService.Instance["Ok"]);
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            await _navigationService.NavigateTo<GoodsReceivalFinishPageModel>();
        });
    });

    public override AsyncCommand DeleteCartCommand => new(async () =>
    {
        // A null popup result counts as no. The cart is deleted only after confirmation, and the
        // page goes back only if the service call returns true, because decision is reused for
        // both checks.
        var decision = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["DeleteCartMessage_GoodsReceival"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]) ?? false;
        if (decision)
            decision = await _goodsReceivalService.DeleteGoodsReceival();
        if (decision)
        {
            await BackCommand.ExecuteAsync();
        }
    });

    public override AsyncCommand AddItemCommand => new(async () =>
        {
            // Adds whatever SearchText holds with quantity one and shows no loading indicator; the
            // scan page callback fills SearchText before calling this.
            await _goodsReceivalService.AddItemToGoodsReceival(SearchText, decimal.One);
        }
    );

    public override AsyncCommand ScanCommand => new(() => NavigateToScanPage());
    public override AsyncCommand<CartLineModel> DeleteItemCommand => new(async (countListCartLine) =>
        {
            // A null line is ignored; otherwise the line is removed by its Gtin.
            if (countListCartLine == null) return;
            await _popupService.LoadingIndicator(async () =>
            {
                await _goodsReceivalService.DeleteItemFromGoodsReceival(countListCartLine.Gtin);
            });
        }
    );

    /// <summary>
    /// Declared with new, so callers holding the base type get only the base buttons. This version
    /// appends a delete button, or returns a list with just that button when the base returns null.
    /// </summary>
    public new List<BottomSheetButtonModel> CreateBottomSheetButtons(CartLineModel cartLineModel)
    {
        var result = base.CreateBottomSheetButtons(cartLineModel);

        var deleteItemCommand = new BottomSheetButtonModel
        {
            IconFont = "\uE872",
            IconColor = AppColors.PrimaryDefault,
            Text = LanguageService.Instance["DeleteItem"],
            ClickCommand = new AsyncCommand(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
                // The bottom sheet closes only after the delete command has finished.
                await _popupService.PopAsync();
            })
        };

        if (result != null)
        {
            result.Add(deleteItemCommand);
            return result;
        }
        return new List<BottomSheetButtonModel>
            {
                deleteItemCommand
            };
    }

    public AsyncCommand<CartLineModel> ItemSettingsCommand => new(async (cartLineModel) =>
        {
            if (cartLineModel == null) return;

            // Opens the actions bottom sheet and fills its buttons from CreateBottomSheetButtons
            // for this line.
            await _popupService.PushAsync<ActionsBottomSheetViewModel>(
                actionModel => actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel));
        }
    );

    public override AsyncCommand<CartLineModel> SetCartLineQuantityCommand => new(async (cartLineModel) =>
    {
        // Nothing is sent when the entered NewQuantity equals the stored Quantity.
        if (cartLineModel == null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
        {
            return;
        }

        // A new quantity of zero deletes the line. DeleteItemCommand shows its own loading
        // indicator, so here one indicator runs inside another.
        if (cartLineModel.Quantity.NewQuantity == decimal.Zero)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
            });
            return;
        }

        // Sends the line's QuantityDiff, not NewQuantity, to the service.
        await SetNewQuanity(cartLineModel);
    });

    public override AsyncCommand<CartLineModel> IncreaseCartLineQuantityCommand => new(async (cartLineModel) =>
    {
        if (cartLineModel is null)
        {
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            // Sends QuantityDiff + 1 as the quantity; for example, a QuantityDiff of 2 sends 3.
            await _goodsReceivalService.AddItemToGoodsReceival(cartLineModel.Gtin, cartLineModel.Quantity.QuantityDiff + 1);
        });
    });

    public override AsyncCommand<CartLineModel> DecreaseCartLineQuantityCommand => new(async (cartLineModel) =>
    {
        if (cartLineModel is null)
        {
            return;
        }

        // A line with Quantity 1 and QuantityDiff 0 is deleted instead of decreased. Any other
        // line sends QuantityDiff − 1; for example, Quantity 3 with QuantityDiff 0 sends −1.
        if (cartLineModel.Quantity.Quantity == decimal.One && cartLineModel.Quantity.QuantityDiff == 0)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
            });
            return;
        }

        await _popupService.LoadingIndicator(async () =>
        {
            await _goodsReceivalService.AddItemToGoodsReceival(cartLineModel.Gtin, cartLineModel.Quantity.QuantityDiff - 1);
        });
    });

    #endregion

    #region Methods

    /// <summary>
    /// The event handler is synchronous, so the add is started with SafeFireAndForget and not
    /// awaited. Null scan data is ignored.
    /// </summary>
    public override void ScannerOnOnItemScanned(object sender, ItemScanned e)
    {
        var searchResult = e.Data;
        if (searchResult != null)
        {
            _popupService.LoadingIndicator(async () =>
                {
                    await _goodsReceivalService.AddItemToGoodsReceival(searchResult, decimal.One);
                }
            ).SafeFireAndForget();
        }
    }

    private Task SetNewQuanity(CartLineModel cartLineModel) => _popupService.LoadingIndicator(async () =>
    {
        await _goodsReceivalService.AddItemToGoodsReceival(cartLineModel.Gtin, cartLineModel.Quantity.QuantityDiff);
    });

    public override void Initialize()
    {
        // Disposing the previous subscription first keeps repeated Initialize calls from stacking
        // handlers.
        CartSubscription?.Dispose();
        CartSubscription = _appState.Cart.StateChanged.Subscribe((state) =>
        {
            // A null state leaves Cart at its last value; a state of another cart type makes the
            // cast throw.
            if (state.State == null) return;
            Cart = (GoodsReceivalCartModel)state.State;
        });
    }

    private async Task NavigateToScanPage() => await _navigationService.PushModal<ScanPageModel>(pagemodel =>
    {
        // Call back from ScanPageModel to this class (BackToAfterScanningCommand) 
        pagemodel.BackToAfterScanningCommand = new Command(() =>
        {
            // The modal is closed through BeginInvokeOnMainThread, and the pop is not awaited.
            MainThread.BeginInvokeOnMainThread(() =>
            {
                // Close ScanPage
                _navigationService.PopModal(true).SafeFireAndForget();
            });
        });

        // Call back from ScanPageModel to this class (ProcesScanTextCommand) 
        pagemodel.ProcesScanTextCommand = new AsyncCommand<string>(
            async (string scanString) =>
            {
                if (scanString == null) return;
                // The scanned text is put in SearchText, then added through AddItemCommand. The
                // scan page stays open here and closes only through BackToAfterScanningCommand.
                SearchText = scanString;
                await AddItemCommand.ExecuteAsync();
            }
        );
    });

    #endregion
}
