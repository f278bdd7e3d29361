/*
 * Runs the counting screen for receiving a goods package. Initialize subscribes to the app state's
 * cart stream, and Cart is replaced whenever a compatible package cart is published. Quantity
 * changes, line deletions, pausing, resetting and check-all are sent to the goods receival package
 * service, mostly wrapped in the popup service's loading indicator. Finishing requires at least
 * one line and opens the finish page. Going back runs the put-on-hold flow rather than leaving
 * directly.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement.GoodsReceivalPackage;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackageFinish;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemTransaction.Procurement.GoodsReceivalPackage;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.BottomSheet;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.GoodsReceivalPackage.GoodsReceivalPackage
{
    public class GoodsReceivalPackagePageModel : ItemTransactionPageModel
    {
        private readonly IGoodsReceivalPackageService _goodsReceivalService;

        public GoodsReceivalPackagePageModel(
            TransactionPageDependencies dependencies,
            IGoodsReceivalPackageService goodsReceivalService)
            : base(dependencies)
        {
            _goodsReceivalService = goodsReceivalService;  
        }

        /// <summary>
        /// Typed view of the base Cart, which is null when the cart is not a package cart. Title
        /// tolerates that with ?., and the title then ends in a bare "#".
        /// </summary>
        private GoodsReceivalPackageCartModel GoodsReceivalPackageCart => Cart as GoodsReceivalPackageCartModel;

        public override string Title => LanguageService.Instance["Package"] + " #" + GoodsReceivalPackageCart?.PackageNumber;

        public override string Action => LanguageService.Instance["Action_Received"];

        /// <summary>
        /// A new command is built on every read. Navigation to the finish page happens only when
        /// the cart has at least one line.
        /// </summary>
        public override AsyncCommand FinishCartCommand
        {
            get => new(async () =>
            {
                if (Cart.Lines.Count == 0)
                {
                    // Show Error message saying that one must add item(s) before finish cart
                    await _popupService.DisplayInformationPopup(

                        LanguageService.Instance["Error"],
                        LanguageService.Instance["EmptyCartMessage_GoodsReceivalPackage"],
                        LanguageService.Instance["Ok"]
                    );

                    return;
                }

                await _popupService.LoadingIndicator(async () =>
                    await _navigationService.NavigateTo<GoodsReceivalPackageFinishPageModel>());
            });
        }

        /// <summary>
        /// Back reuses the put-on-hold flow, so declining the popup keeps the user on this page.
        /// </summary>
        public override AsyncCommand BackCommand => new(() => PutOnHoldCartCommand.ExecuteAsync());

        public AsyncCommand PutOnHoldCartCommand => new(async () =>
        {
            var result = await _popupService.DisplayDecisionPopup(
                $"{LanguageService.Instance["PutOnHold"]}?",
                LanguageService.Instance["PutOnHoldMessage_GoodsReceival"],
                LanguageService.Instance["PutOnHold"],
                LanguageService.Instance["Cancel"]);

            if (result == true)
            {
                // The cart is paused first, and GoBackToRoot runs only after the pause call has
                // finished.
                await _popupService.LoadingIndicator(_goodsReceivalService.PauseGoodsReceivalPackageCart);
                await _navigationService.GoBackToRoot(true);
            }

            // Runs for both answers to the popup, and after navigation when the cart was paused.
            await _popupService.PopAsync();
        });

        public override AsyncCommand<ItemCartLineModel> DeleteItemCommand =>
            new(async (ItemCartLineModel countListCartLine) =>
            {
                if (countListCartLine == null)
                {
                    return;
                }

                // The line is removed by its Id through the service. A null line is ignored above.
                await _popupService.LoadingIndicator(async () =>
                    await _goodsReceivalService.DeleteItemFromGoodsReceivalPackage(countListCartLine.Id));
            });

        /// <summary>
        /// Opens the actions bottom sheet with buttons built for the chosen line. A null line opens
        /// nothing.
        /// </summary>
        public AsyncCommand<ItemCartLineModel> LineSettingsCommand => new(async (cartLineModel) =>
        {
            if (cartLineModel == null)
            {
                return;
            }

            await _popupService.PushAsync<ActionsBottomSheetViewModel>((actionModel) =>
            {
                actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
            });
        });

        public override AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand => new(async (cartLineModel) =>
        {
            // Nothing is sent when the entered NewQuantity equals the current Quantity.
            if (cartLineModel == null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
            {
                return;
            }

            // Entering 0 deletes the line instead of updating it. DeleteItemCommand shows its own
            // loading indicator, so the two indicators nest here.
            if (cartLineModel.Quantity.NewQuantity == 0)
            {
                await _popupService.LoadingIndicator(async () =>
                    await DeleteItemCommand.ExecuteAsync(cartLineModel));

                return;
            }

            // The new quantity is sent to the service first, and then the base command runs with a
            // null argument.
            await SetNewQuanity(cartLineModel);

            base.SetCartLineQuantityCommand.Execute(default);
        });

        public override AsyncCommand<ItemCartLineModel> IncreaseCartLineQuantityCommand => new(async (cartLineModel) =>
        {
            // IsBusy drops repeated taps while an update is in flight. The finally block resets it
            // even if the service throws.
            if (IsBusy || cartLineModel == null)
            {
                return;
            }

            // When the keyboard is open, the tap only hides it and leaves the quantity unchanged.
            if (_appState.KeyboardVisibility.State?.IsKeyboardVisible ?? false)
            {
                HideKeyboardCommand.Execute(default);
                return;
            }

            IsBusy = true;

            try
            {
                // Increments from NewQuantity, so a line with NewQuantity 4 sends 5. A line
                // without an Item sends a null unit of measure.
                await _popupService.LoadingIndicator(async () =>
                    await _goodsReceivalService.UpdateCartLineInGoodsReceivalPackage(
                        cartLineModel.Id,
                        cartLineModel.Quantity.NewQuantity + 1m,
                        cartLineModel.Item?.UnitOfMeasure));
            }
            finally
            {
                IsBusy = false;
            }
        });

        public override AsyncCommand<GoodsReceivalPackageCartLineModel> DecreaseCartLineQuantityCommand =>
            new(async (cartLineModel) =>
            {
                if (IsBusy || cartLineModel == null)
                {
                    return;
                }

                if (_appState.KeyboardVisibility.State?.IsKeyboardVisible ?? false)
                {
                    HideKeyboardCommand.Execute(default);
                    return;
                }

                IsBusy = true;

                try
                {
                    // A line already at 0 is left alone. Returning inside try still runs finally,
                    // so IsBusy is reset.
                    if (cartLineModel.Quantity.Quantity == 0m)
                    {
                        return;
                    }

                    // A Quantity of 1 or less, such as 1 or 0.5, deletes the line rather than
                    // decrementing it.
                    if (cartLineModel.Quantity.Quantity <= 1m)
                    {
                        await _dependencies.PopupService.LoadingIndicator(async () =>
                            await DeleteItemCommand.ExecuteAsync(cartLineModel));

                        return;
                    }

                    // Otherwise NewQuantity is decremented, so NewQuantity 5 sends 4. The checks
                    // above read Quantity, while this update uses NewQuantity.
                    await _popupService.LoadingIndicator(async () =>
                        await _goodsReceivalService.UpdateCartLineInGoodsReceivalPackage(
                            cartLineModel.Id,
                            cartLineModel.Quantity.NewQuantity - 1m,
                            cartLineModel.Item?.UnitOfMeasure));
                }
                finally
                {
                    IsBusy = false;
                }
            });

        public override AsyncCommand<GoodsReceivalPackageCartLineModel> AddOrRemoveAllCommand => new(async (cartLine) =>
        {
            if (cartLine == null)
            {
                return;
            }

            // Toggles the line. At 0 it is filled to QuantityToPick, so a line expecting 12 goes
            // from 0 to 12. Any other quantity, including a partial one such as 5 of 12, is set
            // back to 0.
            if (cartLine.Quantity.Quantity == 0m)
            {
                await _popupService.LoadingIndicator(async () =>
                    await _goodsReceivalService.UpdateCartLineInGoodsReceivalPackage(
                            cartLine.Id,
                            cartLine.QuantityToPick,
                            cartLine.Item?.UnitOfMeasure));
            }
            else
            {
                await _popupService.LoadingIndicator(async () =>
                    await _goodsReceivalService.UpdateCartLineInGoodsReceivalPackage(
                            cartLine.Id,
                            0m,
                            cartLine.Item?.UnitOfMeasure));
            }
        });

        /// <summary>
        /// The list is rebuilt on every read, in this order: the quick action, put on hold, reset
        /// count and cancel cart. Icon colors follow the theme at the time of the read.
        /// </summary>
        public override List<BottomSheetButtonModel> SettingsButtons => [
            CreateQuickActionButton(),
            new ()
            {
                IconFont = "\uE035",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["PutOnHold"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    // Same flow as PutOnHoldCartCommand: pause and go to root on acceptance, then
                    // PopAsync in either case.
                    var result = await _popupService.DisplayDecisionPopup(
                        $"{LanguageService.Instance["PutOnHold"]}?",
                        LanguageService.Instance["PutOnHoldMessage_GoodsReceival"],
                        LanguageService.Instance["PutOnHold"],
                        LanguageService.Instance["Cancel"]);

                    if (result == true)
                    {
                        await _popupService.LoadingIndicator(_goodsReceivalService.PauseGoodsReceivalPackageCart);
                        await _navigationService.GoBackToRoot(true);
                    }

                    await _popupService.PopAsync();
                })
            },
            new ()
            {
                IconFont = "\uE86A",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["GoodReceival_ResetCount"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    var result = await _popupService.DisplayDecisionPopup(
                        $"{LanguageService.Instance["ResetCount"]}?",
                        LanguageService.Instance["ResetCountMessage_GoodsReceival"],
                        LanguageService.Instance["ResetCount"],
                        LanguageService.Instance["Cancel"],
                        autoClose: true);

                    // Unlike the put-on-hold button, PopAsync runs here only when the reset was
                    // confirmed.
                    if (result == true)
                    {
                        await _popupService.LoadingIndicator(_goodsReceivalService.ResetCountGoodsReceivalPackageCart);

                        await _popupService.PopAsync();
                    }
                })
            },
            new (){
                IconFont = "\uE14C",
                IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["CancelCart_GoodsReceivalPackage"],
                ClickCommand = new AsyncCommand(async () =>
                {
                    // PopAsync runs after DeleteCartCommand finishes, whatever its outcome.
                    await DeleteCartCommand.ExecuteAsync();

                    await _popupService.PopAsync();
                })
            },
        ];

        public override ICommand CheckAllCartCommand => new AsyncCommand(async () =>
        {
            // Marks all lines through a single service call under the loading indicator.
            await _popupService.LoadingIndicator(_goodsReceivalService.CheckAllGoodsReceivalPackageCart);
        });

       
        /// <summary>
        /// Sends NewQuantity as entered. It is used by SetCartLineQuantityCommand once the zero and
        /// unchanged cases have been handled.
        /// </summary>
        private Task SetNewQuanity(ItemCartLineModel cartLineModel)
        {
            return _popupService.LoadingIndicator(async () =>
                await _goodsReceivalService.UpdateCartLineInGoodsReceivalPackage(
                    cartLineModel.Id,
                    cartLineModel.Quantity.NewQuantity,
                    cartLineModel.Item?.UnitOfMeasure));
        }

        public override void Initialize()
        {
            // Disposing the previous subscription first keeps repeated Initialize calls from
            // stacking handlers that would each set Cart.
            CartSubscription?.Dispose();
            CartSubscription = _appState.Cart.StateChanged.Subscribe(state =>
            {
                // Empty states, non-item carts and carts of other transaction types are ignored,
                // so the page keeps its last package cart.
                if (state.State is not ItemCartModel value || IsCartCompatible(value) is false)
                {
                    return;
                }
                Cart = value;
                // Title is computed from PackageNumber, so its change is raised explicitly each
                // time a new cart arrives.
                OnPropertyChanged(nameof(Title));
            });
        }

        /// <summary>
        /// Only GoodsReceivalPackageCartModel instances, including any subclasses, are accepted.
        /// </summary>
        public override bool IsCartCompatible(CartModel cart)
        {
            return cart is GoodsReceivalPackageCartModel;
        }
    }
}
