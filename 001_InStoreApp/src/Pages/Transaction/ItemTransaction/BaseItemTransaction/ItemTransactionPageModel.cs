/*
 * Drives the cart page of an item transaction: scans and manual picks add items to the current
 * cart, and cart lines can be expanded or opened in item details. HandleItemScanned ignores scans
 * while the quantity per shelf location bottom sheet is on top. For purchase-order carts it
 * resolves the item for the current store and the cart's supplier, and otherwise by sales code or
 * scan code alone. The item then goes through AddItemCommand to ItemAddition.Add. Every command
 * property builds a new command on each read, so callers should not rely on getting the same
 * instance back.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.ItemSearch;
using InStoreApp.Bottomsheets.QuantityToShelfLocation;
using InStoreApp.Infrastructure;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Procurement.PurchaseOrder;
using InStoreApp.Pages.Transaction.Base.BaseTransaction;
using InStoreApp.Resources;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Items;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.PopupService;
using System.Windows.Input;
using InStoreApp.Views.ItemDetailsPage;
using Mopups.Interfaces;

namespace InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;

public abstract class ItemTransactionPageModel : TransactionPageModel
{
    protected bool _isReasonCodeNeeded;
    
    /// <summary>
    /// Kept so AddItemCommand can reach ItemAddition.
    /// </summary>
    protected readonly TransactionPageDependencies _dependencies;

    protected ItemTransactionPageModel(TransactionPageDependencies dependencies) : base(dependencies)
    {
        _dependencies = dependencies;
    }
    
    /// <summary>
    /// The tuple's second value is discarded; the scan handler passes the raw scan there, not the
    /// extracted sales code.
    /// </summary>
    public virtual AsyncCommand<(SimpleItem? item, string salesCode)> AddItemCommand => new AsyncCommand<(SimpleItem? item, string salesCode)>(
        async args =>
        {
            var (item, _) = args;
            if (item is null)
                return;

            await _dependencies.ItemAddition.Add(item);
        });
    
    public override AsyncCommand SearchForCommand => new(
        async () =>
        {
            await _popupService.PushAsync<ItemSearchBottomsheetModel>(pageModel =>
                {
                    pageModel.ResultsText = LanguageService.Instance["Results"];
                    // Expects SortingOptions to hold at least one entry, whose first one becomes
                    // the default.
                    pageModel.SelectedSortingOption =
                        pageModel.SortingOptions[0];
                }
            );
        });

    public override AsyncCommand<ItemCartLineModel> GoToDetailsCommand => new(async (cartline) =>
    {
        if (cartline is null) return;
        // Details already in state are reused when they describe this line's identifier. Otherwise
        // they are loaded by item id, and lines without an Item stop here silently.
        var itemDetails = _appState.ItemDetailsInfo.State?.BaseItem;
        if (itemDetails is null || !ItemIdentifiersHelper.ContainsIdentifier(itemDetails.ItemIdentifier, cartline.ItemIdentifier))
        {
            if (cartline.Item == null) return;

            await _popupService.LoadingIndicator(async ()
                => await _itemDetailsService.GetItemDetails(cartline.Item.Id));
        }
            
        // All popups are closed first, so the details view ends up as the only one on the stack.
        await _popupService.PopAllAsync();
        await _popupService.PushAsync<ItemDetailsItemViewModel>(null);
    });
    
    public override ICommand ExpandCommand => new Command<ItemCartLineModel>(cartLineModel =>
    {
        // Item lists open line settings instead of expanding the line, and the selection below
        // is left unchanged.
        if (_appState?.Cart?.State?.TransactionType ==
            TransactionType.ItemList)
        {
            LineSettingsCommand.Execute(cartLineModel);
            return;
        }
        else if (_appState?.KeyboardVisibility.State?.IsKeyboardVisible ?? false)
        {
            // While the keyboard is visible a tap only hides it; the line is neither toggled nor
            // selected.
            HideKeyboardCommand.Execute(null);
            return;
        }
        else
        {
            cartLineModel.Expanded = !cartLineModel.Expanded;
        }

        // This keeps at most one line expanded. For example, with A expanded, tapping B expands B
        // and collapses A, while tapping A again just toggles A and keeps it selected.
        if (SelectedCartLine is not null && SelectedCartLine != cartLineModel)
        {
            SelectedCartLine.Expanded = false;
        }

        SelectedCartLine = cartLineModel;
    });
    
    #region Bottomsheet
        public List<BottomSheetButtonModel> CreateBottomSheetButtons(ItemCartLineModel cartLineModel)
        {
            // Only one button is built, which opens item details for this line through
            // GoToDetailsCommand.
            return new List<BottomSheetButtonModel>(1)
            {
                new()
                {
                    IconFont = "\uE9A9",
                    IconColor = Helpers.IsLightTheme() ? AppColors.TextDefault : AppColors.TextDefaultDark,
                    Text = AppResources.ViewItemDetails,
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        await GoToDetailsCommand.ExecuteAsync(cartLineModel);
                    })
                },
            };
        }
        
        protected override async Task HandleItemScanned(string scanData, TransactionType? transactiontype = null)
        {
            // The check returns before any lookup, so a scan made while the shelf location bottom
            // sheet is on top adds nothing to the cart.
            if (_popupService.PopupStack.LastOrDefault() is BottomSheetPopup { BindingContext: QuantityPerShelfLocationBottomsheetModel })
            {
                return;
            }
            
            if (scanData is null) return;

            var isEComUrl = _itemIdentifierResolver.IsEComUrl(scanData, out var salesCode);
            // The store id only matters for purchase-order lookups below.
            var storeId = _appState.CurrentStore.State.StoreId;
            
            SimpleItem? simpleItem;
            
            if (_appState.Cart.State?.TransactionType == TransactionType.PurchaseOrder)
            {
                // The supplier is null when the cart is not a PurchaseOrderCartModel, and then a
                // null supplier number is passed on.
                var supplier = (_appState.Cart.State as PurchaseOrderCartModel)?.Supplier;
                if (isEComUrl)
                {
                    simpleItem = await _itemDetailsService.GetSimpleItemForPurchaseOrderBySalesCode(salesCode, storeId, supplier?.Number);
                }
                else
                {
                    simpleItem = await _itemDetailsService.GetSimpleItemForPurchaseOrder(scanData, storeId, supplier?.Number);
                }
            }
            else
            {
                if (isEComUrl)
                {
                    simpleItem = await _itemDetailsService.GetSimpleItemBySalesCode(salesCode);
                }
                else
                {
                    simpleItem = await _itemDetailsService.GetSimpleItem(scanData);
                }
            }

            // When no item is found nothing is added and no popup is shown.
            if (simpleItem is not null)
            {
                await AddItemCommand.ExecuteAsync((simpleItem, scanData));
            }
        }
    #endregion
}
