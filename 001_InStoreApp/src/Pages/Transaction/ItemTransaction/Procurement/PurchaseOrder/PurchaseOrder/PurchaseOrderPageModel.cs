/*
 * Runs the purchase-order cart screen by overriding the item-transaction base page model's
 * commands so that cart edits go to IPurchaseOrderService, mostly inside the popup service's
 * loading indicator. Quantity edits, plus and minus taps, and deletes all send the line's Id to
 * the service. A target quantity of zero, or a minus tap at quantity one or less, is sent to
 * DeleteItemCommand instead of an update. Finishing refuses an empty cart, refreshes prices when
 * totals are shown, and then opens PurchaseOrderFinishPageModel with this page's totals. The back
 * command and the hold button both pause the cart and return to the root page.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement.PurchaseOrder;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemTransaction.Procurement.PurchaseOrder;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.BottomSheet;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using Mopups.Interfaces;
using InStoreApp.Infrastructure.State;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrderFinish;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Procurement.PurchaseOrder.PurchaseOrder
{
    public class PurchaseOrderPageModel : ItemTransactionPageModel
    {
        /// <summary>
        /// Carries out the cart changes, price refreshes, pausing and deletes requested by this
        /// page's commands.
        /// </summary>
        IPurchaseOrderService _purchaseOrderService;

        #region Constructors

        public PurchaseOrderPageModel(
            TransactionPageDependencies dependencies,
            IPurchaseOrderService purchaseOrderService): base(dependencies)
        {
            _purchaseOrderService = purchaseOrderService;
        }

        #endregion

        #region Public Properties

        public override string Title => LanguageService.Instance["Transaction_PurchaseOrder"];

        public override string Action => LanguageService.Instance["Action_Received"];

        /// <summary>
        /// Shows the supplier name only for a PurchaseOrderCartModel that has a supplier; any other
        /// cart, or a missing supplier, gives an empty string rather than null.
        /// </summary>
        public override string SubTitle => (Cart as PurchaseOrderCartModel)?.Supplier?.Name ?? string.Empty;

        public override bool IsCartCompatible(CartModel cart)
        {
            // Any cart that is not a PurchaseOrderCartModel, such as a plain CartModel, gives
            // false.
            return cart is PurchaseOrderCartModel; 
        }
        
        #endregion
        
        #region Command Actions
        
        /// <summary>
        /// Each read of this expression-bodied property builds a new AsyncCommand. Going back asks
        /// the user first, through PutOnHoldCart, before pausing the cart.
        /// </summary>
        public override AsyncCommand BackCommand => new AsyncCommand(() => PutOnHoldCart());

        public override AsyncCommand FinishCartCommand => new AsyncCommand(
            async () =>
            {
                // An empty cart shows an error and stops here, so no prices are fetched and the
                // finish page is never opened.
                if(Cart.Lines.Count == 0)
                {
                    await _popupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_PurchaseOrder"], LanguageService.Instance["Ok"]);
                    return;
                }

                await _popupService.LoadingIndicator(
                    async () =>
                    {
                        // The service refreshes line prices only when this page shows totals, and
                        // it does so before navigating, inside the same loading indicator.
                        if (ShowTotal)
                            await _purchaseOrderService.UpdateCartLinePrices();

                        // The callback copies this page's current TotalPrice, promotion total and
                        // displayed line count onto the finish page model.
                        await _navigationService.NavigateTo<PurchaseOrderFinishPageModel>(
                            (PurchaseOrderFinishPageModel pagemodel) =>
                            {
                                pagemodel.TotalPrice = TotalPrice;
                                pagemodel.TotalPromotionPrice = TotalPriceAfterPromotion;
                                pagemodel.DisplayedLinesCount = DisplayedLines.Count;
                            });
                    });
            });


        public override AsyncCommand<ItemCartLineModel> DeleteItemCommand => new AsyncCommand<ItemCartLineModel>(
            async cartLineModel =>
            {
                if (cartLineModel is null)
                    return;

                await _popupService.LoadingIndicator(
                    async () =>
                    {
                        // Removal is requested by line Id only; the line object passed in is not
                        // changed here.
                        await _purchaseOrderService.DeleteItemFromPurchaseOrder(cartLineModel.Id);
                    });
            });


        public override AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand => new AsyncCommand<ItemCartLineModel>(
            async cartLineModel =>
            {
                // An edit that leaves the value unchanged, for example 3 to 3, returns without
                // calling the service.
                if (cartLineModel is null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
                    return;

                // Zero means removal: 3 to 0 runs DeleteItemCommand, which opens its own loading
                // indicator inside this one.
                if (cartLineModel.Quantity.NewQuantity == 0)
                {
                    await _popupService.LoadingIndicator(
                        async () =>
                        {
                            await DeleteItemCommand.ExecuteAsync(cartLineModel);
                        });

                    return;
                }

                // Any other value, for example 3 to 5, sends NewQuantity as an absolute amount.
                // The base command then runs with a null parameter, after the update has finished.
                await SetNewQuanity(cartLineModel);
                base.SetCartLineQuantityCommand.Execute(null);
            });


        public override AsyncCommand<ItemCartLineModel> IncreaseCartLineQuantityCommand => new AsyncCommand<ItemCartLineModel>(
            async cartLineModel =>
            {
                // IsBusy blocks a second tap while an update is running. It is cleared in the
                // finally block, so an exception from the service does not leave later taps
                // blocked.
                if (IsBusy || cartLineModel is null)  
                    return;

                // While the keyboard is open, a tap only hides the keyboard and leaves the
                // quantity unchanged.
                if (_appState.KeyboardVisibility.State?.IsKeyboardVisible ?? false)
                {
                    HideKeyboardCommand.Execute(null);
                    return;
                }

                IsBusy = true;

                try
                {
                    // The increment starts from NewQuantity, not Quantity: a NewQuantity of 4
                    // sends 5, with the item's unit of measure, or null when the line has no item.
                    await _dependencies.PopupService.LoadingIndicator
                        (async () => await _popupService.LoadingIndicator(async () => await _purchaseOrderService.UpdateCartLineInPurchaseOrder(cartLineModel.Id, cartLineModel.Quantity.NewQuantity + 1, cartLineModel.Item?.UnitOfMeasure))
                    );
                }
                finally
                {
                    IsBusy = false;
                }
            });
        public override AsyncCommand<ItemCartLineModel> DecreaseCartLineQuantityCommand =>
				new AsyncCommand<ItemCartLineModel>(
                    async cartLineModel =>
				{
					if (IsBusy || cartLineModel is null)
						return;

					if (_appState.KeyboardVisibility.State?.IsKeyboardVisible ?? false)
					{
						HideKeyboardCommand.Execute(null);
						return;
					}

					IsBusy = true;

					try
					{
						// The test reads Quantity, while the update below uses NewQuantity. At a
						// Quantity of 1 or less the line is deleted rather than set to 0;
						// otherwise, a NewQuantity of 4 sends 3.
						if (cartLineModel.Quantity.Quantity <= 1)
						{
							await _popupService.LoadingIndicator(
								async () =>
								{
									await DeleteItemCommand.ExecuteAsync(cartLineModel);
								});
						}
						else
						{
							await _popupService.LoadingIndicator(async () => await _purchaseOrderService.UpdateCartLineInPurchaseOrder(cartLineModel.Id, cartLineModel.Quantity.NewQuantity - 1, cartLineModel.Item?.UnitOfMeasure));
						}
					}
					finally
					{
						IsBusy = false;
					}
				});
        #endregion

        #region Setting Buttons

        /// <summary>
        /// Every read builds a new list with the hold button first, followed by the base class's
        /// buttons.
        /// </summary>
        public override List<BottomSheetButtonModel> SettingsButtons
        {
            get
            {
                BottomSheetButtonModel HoldCartButton = new BottomSheetButtonModel
                {
                    IconFont = "\uE035",
                    IconColor = Infrastructure.Helpers.IsLightTheme()? AppColors.TextDefault : AppColors.TextDefaultDark,               
                    Text = LanguageService.Instance["PutOnHold"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        // Unlike BackCommand, this button pauses without asking the user. It then
                        // closes the top popup through the IPopupNavigation cast and returns to
                        // the root page.
                        await _purchaseOrderService.PauseCart();
                        await ((IPopupNavigation)_popupService).PopAsync();
                        await _navigationService.GoBackToRoot();
                    })
                };

                return [HoldCartButton, .. base.SettingsButtons];
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Used by SetCartLineQuantityCommand. It sends the exact NewQuantity rather than a
        /// difference.
        /// </summary>
        private Task SetNewQuanity(ItemCartLineModel cartLineModel)
        {
            return _popupService.LoadingIndicator(
                async () =>
                {
                    await _purchaseOrderService.UpdateCartLineInPurchaseOrder(cartLineModel.Id, cartLineModel.Quantity.NewQuantity, cartLineModel.Item?.UnitOfMeasure);
                });
        }

        public override async Task UpdateCartLinePrices()
        {
            // The totals are recalculated from the cart only after the service refresh has
            // completed; calculating them first would use the old line prices.
            await _popupService.LoadingIndicator(_purchaseOrderService.UpdateCartLinePrices);
            TotalPrice = CalculatePriceOfCart();
            TotalPriceAfterPromotion = CalculatePromotionPriceOfCart();
        }

        private async Task PutOnHoldCart()
        {
            // The cart is paused only when the answer is exactly true. False, or a null answer
            // from a dismissed prompt, keeps the user on this page.
            if ((await _dependencies.PopupManager.AskAboutPutOnHold()) is true)
            {
                await _purchaseOrderService.PauseCart();
                await _navigationService.GoBackToRoot();
            }
        }

        #endregion
    }
}
