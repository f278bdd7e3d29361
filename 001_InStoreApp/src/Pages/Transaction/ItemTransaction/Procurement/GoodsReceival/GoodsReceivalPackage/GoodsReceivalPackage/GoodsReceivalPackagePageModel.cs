/*
 * Drives the scanning step of a goods receival package. The page shows the current package cart
 * and turns user actions on its lines into calls to the package service, each wrapped in a loading
 * indicator. Initialize subscribes to cart state changes and adopts only package carts, refreshing
 * the title because it carries the package number; service calls change the cart, which flows back
 * through that subscription. Back navigation, the settings sheet and the finish command lead to
 * putting the cart on hold, resetting or discarding it, or moving to the finish page. Every
 * command property builds a new command object each time it is read.
 */
using System.Reactive.Linq;
using System.Reactive.Threading.Tasks;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement.GoodsReceivalPackage;
using InStoreApp.Pages.Transaction.Base.BaseTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalPackage.GoodsReceivalPackageFinish;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalOrder;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalPackage;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.BottomSheet;
using InStoreApp.Resources.Styles;
using Mopups.Interfaces;
using InStoreApp.Infrastructure;
using System.Windows.Input;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceival.GoodsReceivalPackage.GoodsReceivalPackage;

public class GoodsReceivalPackagePageModel : ItemTransactionPageModel
{
    private readonly IGoodsReceivalPackageService _goodsReceivalService;

    /// <summary>
    /// Shown as the subtitle; when it is null the subtitle is an empty string.
    /// </summary>
    public string SupplierName;

    public GoodsReceivalPackagePageModel(TransactionPageDependencies dependencies, IGoodsReceivalPackageService goodsReceivalService)
        : base(dependencies)
    {
        _goodsReceivalService = goodsReceivalService;
    }

    /// <summary>
    /// Yields null when the current cart is of another type, in which case the title ends in a bare
    /// "#".
    /// </summary>
    private GoodsReceivalPackageCartModel? GoodsReceivalPackageCart => Cart as GoodsReceivalPackageCartModel;

    public override string Title => LanguageService.Instance["Package"] + " #" + GoodsReceivalPackageCart?.PackageNumber;

    public override string Action => LanguageService.Instance["Action_Received"];

    public override string SubTitle => SupplierName ?? string.Empty;

    /// <summary>
    /// An empty cart stops here with an information popup; only a cart with at least one line moves
    /// on to the finish page.
    /// </summary>
    public override AsyncCommand FinishCartCommand => new(async () =>
    {
        // Check if empty
        if (Cart.Lines.Count is 0)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_GoodsReceivalPackage"], LanguageService.Instance["Ok"]);
            return;
        }

        await _popupService.LoadingIndicator(async () => await _navigationService.NavigateTo<GoodsReceivalPackageFinishPageModel>(), 150);
    });

    /// <summary>
    /// Going back does not leave directly but runs the put-on-hold flow.
    /// </summary>
    public override AsyncCommand BackCommand => new(() => PutOnHoldCartCommand.ExecuteAsync());

    public AsyncCommand PutOnHoldCartCommand => new(async () =>
    {
        // Only when the user agrees is the cart paused and the app sent back to its root page.
        if (await _dependencies.PopupManager.AskAboutPutOnHold() is true)
        {
            await _popupService.LoadingIndicator(_goodsReceivalService.PauseGoodsReceivalPackageCart, 150);
            await _navigationService.GoBackToRoot(true);
        }

        // Runs whether or not the user agreed, so the popup stack is popped in both cases.
        await _popupService.PopAsync();
    });

    public override AsyncCommand<ItemCartLineModel> DeleteItemCommand => new(async (cartLine) =>
    {
        // A null line is ignored; otherwise the service deletes the line by its id.
        if (cartLine is null)
        {
            return;
        }

        await _popupService.LoadingIndicator(async () => await _goodsReceivalService.DeleteItemFromGoodsReceivalPackage(cartLine.Id), 150);
    });

    public override AsyncCommand<ItemCartLineModel> LineSettingsCommand => new(async (cartLineModel) =>
    {
        if (cartLineModel is null)
        {
            return;
        }

        // Opens the actions bottom sheet, filling its buttons for this line before it is shown.
        await _popupService.PushAsync<ActionsBottomSheetViewModel>(
            (actionModel) => actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel),
            true);
    });

    public override AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand => new(async (cartLineModel) =>
    {
        // Nothing happens for a null line or an unchanged value, for example quantity 3 with new
        // quantity 3.
        if (cartLineModel is null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
        {
            return;
        }

        // Entering zero removes the line instead of storing a zero quantity; any other value is
        // saved through the service before the base command runs.
        if (cartLineModel.Quantity.NewQuantity == decimal.Zero)
        {
            await _popupService.LoadingIndicator(async () => await DeleteItemCommand.ExecuteAsync(cartLineModel), 150);
        }
        else
        {
            await SetNewQuanity(cartLineModel);
            base.SetCartLineQuantityCommand.Execute(null);
        }
    });

    public override AsyncCommand<ItemCartLineModel> IncreaseCartLineQuantityCommand => new(async (cartLineModel) =>
    {
        // The IsBusy flag drops taps that arrive while an earlier update is still running.
        if (IsBusy || cartLineModel is null)
        {
            return;
        }

        // While the keyboard is open, the first tap only closes it and does not change the
        // quantity.
        if (_appState.KeyboardVisibility.State?.IsKeyboardVisible is true)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        IsBusy = true;
        try
        {
            // Adds one to the entered quantity, so a new quantity of 4 is sent as 5 in the line's
            // unit of measure.
            await _popupService.LoadingIndicator(async () => await _goodsReceivalService.UpdateCartLineInGoodsReceivalPackage(cartLineModel.Id,
                                                                                                                     cartLineModel.Quantity.NewQuantity + decimal.One,
                                                                                                                     cartLineModel.Item?.UnitOfMeasure), 150);
        }
        finally
        {
            // Resets the busy flag even if the update throws, so the buttons do not stay blocked.
            IsBusy = false;
        }
    });

    public override AsyncCommand<GoodsReceivalPackageCartLineModel> DecreaseCartLineQuantityCommand => new(async (cartLineModel) =>
    {
        if (IsBusy || cartLineModel is null)
        {
            return;
        }

        if (_appState.KeyboardVisibility.State?.IsKeyboardVisible is true)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        IsBusy = true;
        try
        {
            // A line already at zero cannot go lower; the return still passes through the finally
            // block.
            if (cartLineModel.Quantity.Quantity == decimal.Zero)
            {
                return;
            }

            // At a quantity of one or less the line is deleted instead of decremented; quantity 3
            // with new quantity 3 instead sends 2.
            if (cartLineModel.Quantity.Quantity <= decimal.One)
            {
                await _dependencies.PopupService.LoadingIndicator(async () => await DeleteItemCommand.ExecuteAsync(cartLineModel), 150);
                return;
            }

            await _popupService.LoadingIndicator(async () => await _goodsReceivalService.UpdateCartLineInGoodsReceivalPackage(cartLineModel.Id,
                                                                                                                     cartLineModel.Quantity.NewQuantity - decimal.One,
                                                                                                                     cartLineModel.Item?.UnitOfMeasure), 150);
        }
        finally
        {
            IsBusy = false;
        }
    });

    public override AsyncCommand<GoodsReceivalPackageCartLineModel> AddOrRemoveAllCommand => new(async (cartLine) =>
    {
        if (cartLine is null)
        {
            return;
        }


        // Toggles the line: an empty line is filled to its quantity to pick, say 12, and any line
        // with a quantity is reset to zero.
        if (cartLine.Quantity.Quantity == decimal.Zero)
        {
            await _popupService.LoadingIndicator(async () => await _goodsReceivalService.UpdateCartLineInGoodsReceivalPackage(cartLine.Id,
                                                                                                                     cartLine.QuantityToPick,
                                                                                                                     cartLine.Item?.UnitOfMeasure), 150);
        }
        else
        {
            await _popupService.LoadingIndicator(async () => await _goodsReceivalService.UpdateCartLineInGoodsReceivalPackage(cartLine.Id,
                                                                                                                     decimal.Zero,
                                                                                                                     cartLine.Item?.UnitOfMeasure), 150);
        }
    });

    /// <summary>
    /// The button list is rebuilt on every read, starting with the button from
    /// CreateQuickActionButton, then put on hold, reset count and discard.
    /// </summary>
    public override List<BottomSheetButtonModel> SettingsButtons
    {
        get
        {
            var resetCount = CreateQuickActionButton();

            return
            [
                resetCount,
                new BottomSheetButtonModel
                {
                    IconFont = "\uE035",
                    IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                    Text = LanguageService.Instance["PutOnHold"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        // Pauses the cart and returns to the root before closing the sheet,
                        // skipping the confirmation used by the back flow.
                        await _popupService.LoadingIndicator(_goodsReceivalService.PauseGoodsReceivalPackageCart, 150);
                        await _navigationService.GoBackToRoot(true);
                        await _popupService.PopAsync(true);
                    })
                },
                new BottomSheetButtonModel
                {
                    IconFont = "\uE86A",
                    IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                    Text = LanguageService.Instance["GoodReceival_ResetCount"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        // The reset and the closing of the sheet happen only when the user
                        // confirms the decision popup.
                        if (await _popupService.DisplayDecisionPopup(
                            LanguageService.Instance["GoodReceival_ResetCount"] + "?",
                            LanguageService.Instance["ResetCountMessage_GoodsReceival"],
                            LanguageService.Instance["GoodReceival_ResetCount"],
                            LanguageService.Instance["Cancel"], null!, true, null, true, true) is true)
                        {
                            await _popupService.LoadingIndicator(async () => await _goodsReceivalService.ResetCountGoodsReceivalPackageCart(), 150);
                            await _popupService.PopAsync(true);
                        }
                    })
                },
                new BottomSheetButtonModel
                {
                    IconFont = "\uE14C",
                    IconColor = Helpers.IsLightTheme() ? AppColors.ErrorInput : AppColors.ErrorInputDark,
                    Text = LanguageService.Instance["DiscardTransaction"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        // Discarding is left to the inherited delete command; the sheet is closed
                        // afterwards whatever that command did.
                        await DeleteCartCommand.ExecuteAsync();
                        await _popupService.PopAsync(true);
                    })
                },
            ];
        }
    }

    public override ICommand CheckAllCartCommand => new AsyncCommand(async () =>
    {
        // Hands the whole-cart check to the service under a loading indicator.
        await _popupService.LoadingIndicator(async () => await _goodsReceivalService.CheckAllGoodsReceivalPackageCart(), 150);
    });

    /// <summary>
    /// Stores the entered quantity unchanged, unlike the increase and decrease commands which add
    /// or subtract one.
    /// </summary>
    private Task SetNewQuanity(ItemCartLineModel cartLineModel)
        => _popupService.LoadingIndicator(async () => await _goodsReceivalService.UpdateCartLineInGoodsReceivalPackage(cartLineModel.Id,
                                                                                                                       cartLineModel.Quantity.NewQuantity,
                                                                                                                       cartLineModel.Item?.UnitOfMeasure), 150);
    public override void Initialize()
    {
        // Disposing the previous subscription first keeps repeated Initialize calls from stacking
        // handlers.
        CartSubscription?.Dispose();
        CartSubscription = _appState.Cart.StateChanged.Subscribe(state =>
        {
            // States that are not item carts, or are item carts of another kind, are ignored so
            // this page keeps its current cart.
            if (state.State is not ItemCartModel itemCart || !IsCartCompatible(itemCart))
            {
                return;
            }

            Cart = itemCart;
            OnPropertyChanged(nameof(Title)); // Title contains the package number
        });
    }

    /// <summary>
    /// Only package carts are accepted, which is what lets the subscription above skip other
    /// transactions' carts.
    /// </summary>
    public override bool IsCartCompatible(CartModel cart) => cart is GoodsReceivalPackageCartModel;
}
