/*
 * Runs the counting page for receiving a package. Each quantity change, delete, reset, pause or
 * check-all is sent to the package service behind a loading indicator, and the page never edits
 * lines itself. Updated carts arrive through the app state subscription set up in Initialize. That
 * subscription accepts only package carts and refreshes the title with the package number. Both
 * the settings sheet and the per-line sheets build their button lists here, and finishing is
 * blocked while the cart has no lines.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement.GoodsReceivalPackage;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransaction;
using InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackageFinish;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalPackage;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.BottomSheet;
using InStoreApp.Resources.Styles;
using System.Windows.Input;

namespace InStoreApp.Pages.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackage;

public class GoodsReceivalPackagePageModel : ItemTransactionPageModel
{
    private readonly IGoodsReceivalPackageService _goodsReceivalService;

    public GoodsReceivalPackagePageModel(ItemTransactionPageDependencies dependencies, IGoodsReceivalPackageService goodsReceivalService) : base(dependencies)
    {
        _goodsReceivalService = goodsReceivalService;
    }

    GoodsReceivalPackageCartModel? GoodsReceivalPackageCart => Cart as GoodsReceivalPackageCartModel;

    /// <summary>
    /// When the cart is not a package cart, the null number concatenates as empty, leaving only the
    /// label and a trailing space.
    /// </summary>
    public override string Title => LanguageService.Instance["Package"] + " " + GoodsReceivalPackageCart?.PackageNumber;

    public override string Action => LanguageService.Instance["Action_Received"];

    /// <summary>
    /// An empty cart shows an error popup and stays on this page; otherwise navigation to the
    /// finish page runs behind the loading indicator.
    /// </summary>
    public override AsyncCommand FinishCartCommand => new(async () =>
    {
        if (Cart.Lines.Count == 0)
        {
            await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_GoodsReceivalPackage"], LanguageService.Instance["Ok"]);
            return;
        }

        await _popupService.LoadingIndicator(async () => await _navigationService.NavigateTo<GoodsReceivalPackageFinishPageModel>());
    });

    /// <summary>
    /// The page goes back only on an explicit true from the popup and then from the service. A
    /// dismissed or declined popup, or a failed delete, keeps the user here.
    /// </summary>
    public override AsyncCommand DeleteCartCommand => new(async () =>
    {
        bool? result = await _popupService.DisplayDecisionPopup(LanguageService.Instance["Back"], LanguageService.Instance["CancelCartMessage_GoodsReceivalPackage"], LanguageService.Instance["Ok"], LanguageService.Instance["Close"]);
        if (result == true)
            result = await _goodsReceivalService.DeleteGoodsReceivalPackage();

        if (result == true)
            await BackCommand.ExecuteAsync();
    });

    /// <summary>
    /// Removes the whole line by item id; a null line is ignored.
    /// </summary>
    public override AsyncCommand<ItemCartLineModel> DeleteItemCommand => new(async (ItemCartLineModel countListCartLine) =>
    {
        if (countListCartLine == null)
            return;

        await _popupService.LoadingIndicator(async () => await _goodsReceivalService.DeleteItemFromGoodsReceivalPackage(countListCartLine.Item.Id));
    });

    /// <summary>
    /// Extends the base button list with a delete entry that deletes the line and then closes the
    /// sheet. When the base returns null, the delete button is the only entry.
    /// </summary>
    public List<BottomSheetButtonModel> CreateBottomSheetButtons(ItemCartLineModel cartLineModel)
    {
        List<BottomSheetButtonModel>? buttons = base.CreateBottomSheetButtons(cartLineModel);
        BottomSheetButtonModel deleteButton = new()
        {
            IconFont = "\uE872",
            IconColor = AppColors.PrimaryDefault,
            Text = LanguageService.Instance["DeleteItem"],
            ClickCommand = new AsyncCommand(async () =>
            {
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
                await _popupService.PopAsync();
            })
        };
        buttons?.Add(deleteButton);

        return buttons ?? [deleteButton];
    }

    public AsyncCommand<ItemCartLineModel> ItemSettingsCommand => new(async (ItemCartLineModel? cartLineModel) =>
    {
        if (cartLineModel == null)
            return;

        // The sheet model is filled in the callback, so the buttons are built fresh for the tapped
        // line each time.
        await _popupService.PushAsync((ActionsBottomSheetViewModel actionModel) =>
        {
            actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
        });
    });

    public override AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand => new(async (ItemCartLineModel? cartLineModel) =>
    {
        // An unchanged quantity sends nothing. A new quantity of zero deletes the line instead of
        // setting it.
        if (cartLineModel == null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
            return;

        if (cartLineModel.Quantity.NewQuantity == 0)
        {
            await _popupService.LoadingIndicator(async () => await DeleteItemCommand.ExecuteAsync(cartLineModel));
            return;
        }

        // The service update finishes before the base command runs.
        await SetNewQuanity(cartLineModel);
        base.SetCartLineQuantityCommand.Execute(null);
    });

    public override AsyncCommand<ItemCartLineModel> IncreaseCartLineQuantityCommand => new(async (ItemCartLineModel cartLineModel) =>
    {
        if (cartLineModel == null)
            return;

        // While the keyboard is open, the tap only hides it and changes no quantity; the decrease
        // command behaves the same way.
        if (IsKeyboardVisible)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        // Sends the line's QuantityDiff plus one: a QuantityDiff of 3 sends 4.
        await _popupService.LoadingIndicator(async () => await _goodsReceivalService.AddItemToGoodsReceivalPackage(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff + 1));
    });

    public override AsyncCommand<ItemCartLineModel> DecreaseCartLineQuantityCommand => new(async (ItemCartLineModel cartLineModel) =>
    {
        if (cartLineModel == null)
            return;

        // A line already at zero is left as it is; otherwise QuantityDiff minus one is sent, so 3
        // sends 2.
        if (cartLineModel.Quantity.Quantity == 0)
            return;

        if (IsKeyboardVisible)
        {
            HideKeyboardCommand.Execute(null);
            return;
        }

        await _popupService.LoadingIndicator(async () => await _goodsReceivalService.AddItemToGoodsReceivalPackage(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff - 1));
    });

    public override AsyncCommand<GoodsReceivalPackageCartLineModel> AddOrRemoveAllCommand => new(async (GoodsReceivalPackageCartLineModel cartLine) =>
    {
        if (cartLine == null)
            return;

        // Toggles the line. At zero it sends QuantityToPick, so 6 expected sends 6. Otherwise it
        // sends the negated received quantity, so 4 received sends -4.
        if (cartLine.Quantity.Quantity == 0)
        {
            await _popupService.LoadingIndicator(async () => await _goodsReceivalService.AddItemToGoodsReceivalPackage(cartLine.Item.Id, cartLine.QuantityToPick));
        }
        else
        {
            await _popupService.LoadingIndicator(async () => await _goodsReceivalService.AddItemToGoodsReceivalPackage(cartLine.Item.Id, -cartLine.Quantity.Quantity));
        }
    });

    public override ICommand SettingsCommand => new AsyncCommand(async () =>
    {
        await _popupService.PushAsync((ActionsBottomSheetViewModel actionModel) =>
        {
            // Four actions are offered: quick action, put on hold, reset count and cancel cart.
            actionModel.ActionButtons =
            [
                CreateQuickActionButton(),
                new()
                {
                    IconFont = "\uE035",
                    IconColor = AppColors.PrimaryDefault,
                    Text = LanguageService.Instance["PutOnHold"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        bool? result = await _popupService.DisplayDecisionPopup(LanguageService.Instance["PutOnHold"] + "?", LanguageService.Instance["PutOnHoldMessage_GoodsReceival"], LanguageService.Instance["PutOnHold"], LanguageService.Instance["Cancel"], true, null, true, false);
                        // Pausing and returning to the root happen only on an explicit true; the
                        // sheet is popped whatever the answer.
                        if (result is true)
                        {
                            await _popupService.LoadingIndicator(_goodsReceivalService.PauseGoodsReceivalPackageCart);
                            await _navigationService.GoBackToRoot();
                        }

                        await _popupService.PopAsync();
                    })
                },
                new()
                {
                    IconFont = "\uE86A",
                    IconColor = AppColors.PrimaryDefault,
                    Text = LanguageService.Instance["ResetCount"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        await _popupService.LoadingIndicator(async () => await _goodsReceivalService.ResetCountGoodsReceivalPackageCart());
                        await _popupService.PopAsync();
                    })
                },
                new()
                {
                    IconFont = "\uE872",
                    IconColor = AppColors.PrimaryDefault,
                    Text = LanguageService.Instance["CancelCart_GoodsReceivalPackage"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        // Runs the same confirm-and-delete flow as DeleteCartCommand, then closes
                        // the sheet.
                        await DeleteCartCommand.ExecuteAsync();
                        await _popupService.PopAsync();
                    })
                }
            ];
        });
    });

    public override ICommand CheckAllCartCommand => new AsyncCommand(async () =>
    {
        await _popupService.LoadingIndicator(async () => await _goodsReceivalService.CheckAllGoodsReceivalPackageCart());
    });

    /// <summary>
    /// Sends the line's QuantityDiff unchanged, unlike the plus and minus commands, which shift it
    /// by one.
    /// </summary>
    Task SetNewQuanity(ItemCartLineModel cartLineModel)
    {
        return _popupService.LoadingIndicator(async () => await _goodsReceivalService.AddItemToGoodsReceivalPackage(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff));
    }

    public override void Initialize()
    {
        // Disposes any earlier subscription first, so repeated Initialize calls do not leave two
        // handlers updating Cart.
        CartSubscription?.Dispose();

        CartSubscription = _appState.Cart.StateChanged.Subscribe(state =>
        {
            // States that are not item carts, and carts of other transaction types, are ignored so
            // this page keeps its package cart.
            if (state.State is not ItemCartModel cart)
                return;

            if (!IsCartCompatible(cart))
                return;

            Cart = cart;
            // Title depends on the cart's package number, so the change is raised again after each
            // new cart.
            OnPropertyChanged(nameof(Title));
        });
    }

    /// <summary>
    /// Accepts only package carts; Initialize relies on this check to filter state updates.
    /// </summary>
    public override bool IsCartCompatible(ItemCartModel cart)
    {
        return cart is GoodsReceivalPackageCartModel;
    }
}
