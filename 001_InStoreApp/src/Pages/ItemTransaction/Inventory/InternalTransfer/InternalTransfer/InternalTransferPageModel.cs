/*
 * Runs the cart page of an internal transfer between stores. Quantity changes, deletions and price
 * refreshes all go to IInternalTransferService inside a loading indicator. Scans pass through
 * CheckExistingLinesAndAddItem, which reuses the increase command when the item is already in the
 * cart and otherwise adds it. Finishing refreshes prices when totals are shown, then hands the
 * destination store, total and displayed line count to InternalTransferFinishPageModel. Commands
 * are expression-bodied, so each read of a command property builds a new instance.
 */
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.Messaging;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.InternalTransfer;
using InStoreApp.Models.Item;
using InStoreApp.Models.Store;
using InStoreApp.Models.Summary;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransaction;
using InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransferFinish;
using InStoreApp.Services.ItemTransaction.InternalTransfer;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;

namespace InStoreApp.Pages.ItemTransaction.Inventory.InternalTransfer.InternalTransfer
{
    public class InternalTransferPageModel : ItemTransactionPageModel
    {
        private IInternalTransferService _internalTransferService;
        private readonly ItemTransactionPageDependencies _dependencies;

        /// <summary>
        /// FinishCartCommand copies this into the finish page. SubTitle reads it with the
        /// null-forgiving operator, so a null value passes through unchanged.
        /// </summary>
        public string? DestinationStoreName { get; set; }

        public override string Title => LanguageService.Instance[LanguageResourceKeyConstants.Transaction_InternalTransfer];

        public override string Action => LanguageService.Instance[LanguageResourceKeyConstants.Action_Counted];

        public override string SubTitle => DestinationStoreName!;

        public override string TransactionPlaceholderText => LanguageService.Instance[LanguageResourceKeyConstants.ListPlaceholder_InternalTransfer];

        public override bool IsReasonCodeNeeded { get; set; } = true;

        /// <summary>
        /// Calls with no line or no item are ignored. The item is rebuilt as a SimpleItem that
        /// carries only its identifier, Id and Name, and is passed along with the line's current
        /// reason code, its quantity and the page's transaction type.
        /// </summary>
        public override AsyncCommand<InternalTransferCartLineModel?> SetReasonCodesCommand => new AsyncCommand<InternalTransferCartLineModel?>(async (InternalTransferCartLineModel? cartLineModel) =>
        {
            if (cartLineModel == null || cartLineModel.Item == null)
            {
                return;
            }

            ItemModel item = cartLineModel.Item;
            await _dependencies.ItemAddition.EditReasonCode(new SimpleItem(item.ItemIdentifier) { Id = item.Id, Name = item.Name }, cartLineModel.ReasonCode, cartLineModel.Quantity, Transactiontype);
        });

        public override AsyncCommand BackCommand => new AsyncCommand(async () =>
        {
            // The base OnDisappearing is called explicitly before the page goes back to the root
            // of the navigation stack.
            base.OnDisappearing();
            await _dependencies.NavigationService.GoBackToRoot(true);
        });

        public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
        {
            bool? cancelTransaction = await _dependencies.PopupService.DisplayDecisionPopup(LanguageService.Instance[LanguageResourceKeyConstants.Back], LanguageService.Instance[LanguageResourceKeyConstants.CancelCartMessage_InternalTransfer],
                                                                        LanguageService.Instance[LanguageResourceKeyConstants.Ok], LanguageService.Instance[LanguageResourceKeyConstants.Close]);
            // Only an explicit true from the popup continues, and the same variable then holds the
            // service result. BackCommand therefore runs only when the user confirmed and the
            // deletion also returned true.
            if (cancelTransaction == true)
            {
                cancelTransaction = await _internalTransferService.DeleteInternalTransfer();
            }

            if (cancelTransaction == true)
            {
                await BackCommand.ExecuteAsync();
            }
        });

        public override AsyncCommand FinishCartCommand => new AsyncCommand(async () =>
        {
            // An empty cart stops here with an error popup and never reaches the finish page.
            if (Cart.Lines.Count == 0)
            {
                await _dependencies.PopupService.DisplayInformationPopup(LanguageService.Instance[LanguageResourceKeyConstants.Error], LanguageService.Instance[LanguageResourceKeyConstants.EmptyCartMessage_InternalTransfer],
                    LanguageService.Instance[LanguageResourceKeyConstants.Ok]);
            }
            else
            {
                await _dependencies.PopupService.LoadingIndicator(async () =>
                {
                    // Prices are refreshed and TotalPrice recomputed only when totals are shown.
                    // Otherwise the finish page receives the TotalPrice already held.
                    if (ShowTotal)
                    {
                        await _internalTransferService.UpdateCartLinePrices();
                        TotalPrice = CalculatePriceOfCart();
                    }

                    // The initializer copies this page's state into the finish page model.
                    // DisplayedLinesCount comes from DisplayedLines, not from Cart.Lines.
                    await _dependencies.NavigationService.NavigateTo<InternalTransferFinishPageModel>((pageModel) =>
                    {
                        pageModel.DestinationStoreName = DestinationStoreName;
                        pageModel.TotalPrice = TotalPrice;
                        pageModel.DisplayedLinesCount = DisplayedLines.Count;
                    });
                }, 150);
            }
        });

        public override AsyncCommand<CartLineModel> IncreaseCartLineQuantityCommand => new AsyncCommand<CartLineModel>(async (CartLineModel cartLineModel) =>
        {
            // Lines of any other cart line type are ignored.
            if (cartLineModel is not InternalTransferCartLineModel internalCartLine)
            {
                return;
            }

            // While the keyboard is open, a tap only closes it and the quantity stays the same, so
            // a second tap is needed to increase.
            if (IsKeyboardVisible)
            {
                HideKeyboardCommand.Execute(null);
                return;
            }

            await _dependencies.PopupService.LoadingIndicator(async () =>
            {
                // The third argument is the line's QuantityDiff plus one, not a step of one. For
                // example, a line with QuantityDiff 2 sends 3.
                await _internalTransferService.AddItemToInternalTransfer(internalCartLine.Item!.Id, internalCartLine.ReasonCode?.Id, internalCartLine.Quantity.QuantityDiff + 1);
            }, 150);
        });

        public override AsyncCommand<ItemCartLineModel> DecreaseCartLineQuantityCommand => new AsyncCommand<ItemCartLineModel>(async (ItemCartLineModel cartLineModel) =>
        {
            if (cartLineModel is not InternalTransferCartLineModel internalCartLine)
            {
                return;
            }

            if (IsKeyboardVisible)
            {
                HideKeyboardCommand.Execute(null);
                return;
            }

            // A line at Quantity 1 with no pending difference is deleted instead of being reduced.
            // For example, Quantity 1 with QuantityDiff 0 deletes the line, while Quantity 1 with
            // QuantityDiff 2 sends 1 in the branch below.
            if (cartLineModel.Quantity.Quantity == 1 && cartLineModel.Quantity.QuantityDiff == 0)
            {
                await _dependencies.PopupService.LoadingIndicator(async () =>
                {
                    await DeleteItemCommand.ExecuteAsync(cartLineModel);
                }, 150);
            }
            else
            {
                await _dependencies.PopupService.LoadingIndicator(async () =>
                {
                    await _internalTransferService.AddItemToInternalTransfer(internalCartLine.Item!.Id, internalCartLine.ReasonCode?.Id, internalCartLine.Quantity.QuantityDiff - 1);
                }, 150);
            }
        });

        public override AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand => new AsyncCommand<ItemCartLineModel>(async (ItemCartLineModel cartLineModel) =>
        {
            // Null lines and unchanged values are ignored: NewQuantity 4 with Quantity 4 does
            // nothing.
            if (cartLineModel == null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
            {
                return;
            }

            // Entering zero deletes the line rather than sending a zero quantity to the service.
            if (cartLineModel.Quantity.NewQuantity == 0)
            {
                await _dependencies.PopupService.LoadingIndicator(async () =>
                {
                    await DeleteItemCommand.ExecuteAsync(cartLineModel);
                }, 150);
            }
            else
            {
                // The service call finishes before the base command runs, and the base command is
                // executed with null rather than with the line.
                await SetNewQuanity(cartLineModel);
                base.SetCartLineQuantityCommand.Execute(null);
            }
        });

        /// <summary>
        /// Sends the line's QuantityDiff exactly as it stands. A line that is not an
        /// InternalTransferCartLineModel returns a completed task and sends nothing.
        /// </summary>
        private Task SetNewQuanity(CartLineModel cartLineModel)
        {
            if (cartLineModel is not InternalTransferCartLineModel internalCartLine)
            {
                return Task.CompletedTask;
            }

            return _dependencies.PopupService.LoadingIndicator(async () =>
           {
               await _internalTransferService.AddItemToInternalTransfer(internalCartLine.Item!.Id, internalCartLine.ReasonCode?.Id, internalCartLine.Quantity.QuantityDiff);
           }, 150);
        }

        /// <summary>
        /// Builds on the base button list: the delete button is appended to it, or becomes the only
        /// entry when the base returns null.
        /// </summary>
        public List<BottomSheetButtonModel> CreateBottomSheetButtons(ItemCartLineModel cartLineModel)
        {
            List<BottomSheetButtonModel>? actionButtons = base.CreateBottomSheetButtons(cartLineModel);

            BottomSheetButtonModel deleteButton = new()
            {
                IconFont = "\uE872",
                IconColor = Resources.Styles.AppColors.PrimaryDefault,
                Text = Resources.AppResources.DeleteItem,
                ClickCommand = new AsyncCommand(async () =>
                {
                    // The line is deleted before the bottom sheet is popped, so the sheet stays
                    // open while the deletion's loading indicator runs.
                    await DeleteItemCommand.ExecuteAsync(cartLineModel);
                    await _dependencies.PopupService.PopAsync(true);
                })
            };

            if (actionButtons != null)
            {
                actionButtons.Add(deleteButton);
                return actionButtons;
            }

            return new List<BottomSheetButtonModel>() { deleteButton };
        }

        public override AsyncCommand<ItemCartLineModel> ItemSettingsCommand => new AsyncCommand<ItemCartLineModel>(async (cartLineModel) =>
        {
            if (cartLineModel == null) return;
            // The buttons are built inside the initializer, so each time the sheet opens they
            // belong to the line passed to this command.
            await _dependencies.PopupService.PushAsync<ActionsBottomSheetViewModel>((actionModel) =>
            {
                actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
            });
        });

        public override AsyncCommand<ItemCartLineModel?> DeleteItemCommand => new AsyncCommand<ItemCartLineModel?>(async (ItemCartLineModel? cartLine) =>
        {
            if (cartLine == null) return;

            // Only the line's item Id is sent to the service.
            await _dependencies.PopupService.LoadingIndicator(async () => await _internalTransferService.DeleteItemFromInternalTransfer(cartLine.Item!.Id), 150);
        });

        /// <summary>
        /// Only InternalTransferCartModel carts are accepted. Any other cart type, and null, give
        /// false.
        /// </summary>
        public override bool IsCartCompatible(ItemCartModel cart) => cart is InternalTransferCartModel;

        protected override async Task HandleItemScanned(string scanData, TransactionType? transactionType = null)
        {
            if (scanData is null) { return; }

            // The top modal page is popped before the lookup and add, so that work runs after the
            // modal is gone.
            await _dependencies.NavigationService.PopModal(true);
            await CheckExistingLinesAndAddItem(scanData);
        }

        /// <summary>
        /// Check to see if a line already exists and use increase, otherwise adds the item to the cart
        /// </summary>
        private async Task CheckExistingLinesAndAddItem(string identifier)
        {
            var itemResult = await _itemDetailsService.GetSimpleItem(identifier);
            var item = itemResult;
            if (item == null) return;

            // Lines are matched by item Id and the first match is taken. A match of another line
            // type falls through and the item is added again.
            var existingLine = Cart.Lines.FirstOrDefault(x => x.Item.Id == item.Id);
            if (existingLine is InternalTransferCartLineModel internalCartLine)
            {
                // Reusing the increase command means its keyboard check and its QuantityDiff plus
                // one rule also apply to repeated scans.
                await IncreaseCartLineQuantityCommand.ExecuteAsync(internalCartLine);
                return;
            }

            await _popupService.LoadingIndicator(async () =>
            {
                await _itemAddition.Add(item);
            }, 150);
        }

        public override async Task UpdateCartLinePrices()
        {
            // Prices are refreshed before CalculatePriceOfCart runs, because the reverse order
            // would total the old prices.
            await _popupService.LoadingIndicator(_internalTransferService.UpdateCartLinePrices, 150);

            TotalPrice = CalculatePriceOfCart();
        }
    }
}
