/*
 * Backs the item list cart page and sends every cart change through the item list service: adding
 * a quantity difference, deleting by item id, deleting the whole list and renaming it. Most of
 * these calls run inside loading indicators. The quantity commands reduce to either an add or a
 * delete call. Setting a quantity to zero, or decreasing a single unit with no pending difference,
 * deletes the line. Any other change sends a difference to AddItemToItemList. The per-line and
 * page-level settings open action bottom sheets whose buttons reuse these same commands. Finishing
 * requires at least one line.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Item.ItemList;
using InStoreApp.Pages.ItemTransaction.Base.BaseTransaction;
using InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemList;
using InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemListFinish;
using InStoreApp.Resources.Languages;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.ItemTransaction.ItemList;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.Common;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using Mopups.Interfaces;

namespace InStoreApp.Pages.ItemTransaction.Item.ItemList.ItemList;

public class ItemListPageModel : ItemTransactionPageModel
{
    private IItemListService _itemListService;

    public ItemListPageModel(
        ItemTransactionPageDependencies dependencies,
        IItemListService itemListService
    )
        : base(dependencies)
    {
        _itemListService = itemListService;
    }

    public override string Title => LanguageService.Instance[LanguageKey.Transaction_ItemList];

    public override AsyncCommand FinishCartCommand =>
        new(async () =>
        {
            // An empty cart stops here with an error popup, and the finish page is never opened.
            if (Cart.Lines.Count == 0)
            {
                await _popupService.DisplayInformationPopup(
                    LanguageService.Instance[LanguageKey.Error],
                    LanguageService.Instance[LanguageKey.EmptyCartMessage_ItemList],
                    LanguageService.Instance[LanguageKey.Ok],
                    true);
                return;
            }

            await _popupService.LoadingIndicator(async () =>
            {
                // The finish page model gets the count of currently displayed lines through this
                // initializer, which is not necessarily Cart.Lines.Count.
                await _navigationService.NavigateTo<ItemListFinishPageModel>(
                pageModel => pageModel.DisplayedLinesCount = DisplayedLines.Count,
            true);
        },
        150);
        });
    
    /// <summary>
    /// Follows the same confirm-then-delete chain as other carts, but leaves the page through
    /// BackCommand rather than going to the home page.
    /// </summary>
    public override AsyncCommand DeleteCartCommand =>
        new(async () =>
        {
            var confirmed = await _popupService.DisplayDecisionPopup(
                LanguageService.Instance[LanguageKey.Back],
                LanguageService.Instance[LanguageKey.CancelCartMessage_ItemList],
                LanguageService.Instance[LanguageKey.Ok],
                LanguageService.Instance[LanguageKey.Close],
                true) ?? false;
            
            if (confirmed)
                confirmed = await _itemListService.DeleteItemList();
                
            if (confirmed)
                await BackCommand.ExecuteAsync();
        });

    public override AsyncCommand<ItemCartLineModel> DeleteItemCommand =>
        new(async (itemListCartLine) =>
        {
            if (itemListCartLine == null)
                return;
            
            await _popupService.LoadingIndicator(
                async () => await _itemListService.DeleteItemFromItemList(itemListCartLine.Item.Id));
        });
    
    /// <summary>
    /// Only item list carts are accepted by this page. A cart of any other type makes this return
    /// false.
    /// </summary>
    public override bool IsCartCompatible(ItemCartModel cart) => cart is ItemListCartModel;

    /// <summary>
    /// Appends the delete button after whatever buttons the base class creates. If the base returns
    /// null, the list holds only the delete button.
    /// </summary>
    public List<BottomSheetButtonModel> CreateBottomSheetButtons(ItemCartLineModel cartLineModel)
    {
        var deleteButton = new BottomSheetButtonModel
        {
            IconFont = "\uE872",
            IconColor = AppColors.PrimaryDefault,
            Text = LanguageService.Instance[LanguageKey.DeleteItem],
            ClickCommand = new AsyncCommand(async () =>
            {
                // The deletion is awaited before the sheet is popped, so the sheet stays open
                // until the service call finishes.
                await DeleteItemCommand.ExecuteAsync(cartLineModel);
                await _popupService?.PopAsync();
            })
        };

        var buttons = base.CreateBottomSheetButtons(cartLineModel);
        
        buttons?.Add(deleteButton);
        return buttons ?? [deleteButton];
    }
    
    
    public override AsyncCommand<ItemCartLineModel> ItemSettingsCommand =>
        new(async (cartLineModel) =>
        {
            if (cartLineModel == null)
                return;
            
            // Opens an action sheet for this one line, with its buttons built per call by
            // CreateBottomSheetButtons.
            await _popupService.PushAsync<ActionsBottomSheetViewModel>(actionModel =>
            {
                actionModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
            }, true);
        });

    public override AsyncCommand<ItemCartLineModel> SetCartLineQuantityCommand =>
        new(async (cartLineModel) =>
        {
            // Nothing happens when there is no line or when the entered quantity equals the
            // current one.
            if (cartLineModel == null || cartLineModel.Quantity.NewQuantity == cartLineModel.Quantity.Quantity)
                return;

            // A new quantity of zero becomes a delete of the whole line, not an add with a
            // negative difference.
            if (cartLineModel.Quantity.NewQuantity == decimal.Zero)
            {
                await _popupService.LoadingIndicator(
                    async () => await DeleteItemCommand.ExecuteAsync(cartLineModel));
            }
            else
            {
                await SetNewQuanity(cartLineModel);
                
                // The base command runs after the service call, with a null parameter.
                base.SetCartLineQuantityCommand?.Execute(null);
            }
        });
    
    public override AsyncCommand<ItemCartLineModel> DecreaseCartLineQuantityCommand =>
        new(async (cartLineModel) =>
        {
            if (cartLineModel == null)
                return;

            // A line is deleted only when it holds exactly one unit with no pending difference.
            // For example, Quantity 1 and QuantityDiff 0 deletes the line. Quantity 3 and
            // QuantityDiff 0 sends 0 - 1 = -1 to AddItemToItemList. A QuantityDiff of 2 sends 1.
            if (cartLineModel.Quantity.Quantity == decimal.One && cartLineModel.Quantity.QuantityDiff == decimal.Zero)
            {
                await _popupService.LoadingIndicator(
                    async () => await DeleteItemCommand.ExecuteAsync(cartLineModel));
            }
            else
            {
                await _popupService.LoadingIndicator(async () => 
                    await _itemListService
                        .AddItemToItemList(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff - decimal.One));
            }
        });

    public override AsyncCommand<ItemCartLineModel> ExpandCommand =>
        new(async (cartLineModel) =>
        {
            if (cartLineModel == null)
                return;
            
            // If the app state, cart or state is null, the comparison is false and no sheet opens.
            // Carts of other transaction types also open nothing.
            if (_appState?.Cart?.State?.TransactionType == TransactionType.ItemList)
                await ItemSettingsCommand.ExecuteAsync(cartLineModel);
        });
    
    public override ICommand SettingsCommand =>
        new AsyncCommand(async () =>
        {
            await _popupService.PushAsync<ActionsBottomSheetViewModel>(
            actionModel =>
            {
                // The page-level sheet has three buttons: the quick action, rename and cancel
                // transaction.
                actionModel.ActionButtons = [
                    CreateQuickActionButton(),
                    new BottomSheetButtonModel
                    {
                        IconFont = "\uE150",
                        IconColor = AppColors.PrimaryDefault,
                        Text = LanguageService.Instance[LanguageKey.EditItemListName],
                        ClickCommand = new AsyncCommand(async () =>
                        {
                               // Inside this lambda, actionModel is the input sheet's model, not
                               // the outer action sheet's.
                               await _popupService.PushAsync<InputBottomSheetViewModel>(actionModel =>
                               {
                                    // The input starts from the static list name, or an empty
                                    // string when none is set.
                                    actionModel.UserInputValue = IItemListService.ItemListName ?? string.Empty;
                                    actionModel.MessageText = LanguageService.Instance[LanguageKey.EditName];
                                    actionModel.SecondaryButton = new()
                                    {
                                        Text = LanguageService.Instance[LanguageKey.Save],
                                        ClickCommand = new AsyncCommand(async () =>
                                        {
                                            // The input sheet is popped before the rename runs.
                                            // The second PopAsync below runs only when ChangeName
                                            // reports success, so a failed rename leaves the
                                            // remaining sheet open.
                                            await _popupService.PopAsync(true);
                                            
                                            await _popupService.LoadingIndicator(async () =>
                                            {
                                                if (await _itemListService.ChangeName(
                                                    actionModel.UserInputValue))
                                                {
                                                    await _popupService.PopAsync(true);
                                                }
                                            });
                                        })
                                    };
                               }, true);            
                        })
                    },
                    new BottomSheetButtonModel
                        {
                            IconFont = "\uE872",
                            IconColor = AppColors.PrimaryDefault,
                            Text = LanguageService.Instance[LanguageKey.CancelTransaction_ItemList],
                            ClickCommand = new AsyncCommand(async () =>
                            {
                                // DeleteCartCommand shows its own confirmation popup. This sheet
                                // is popped afterwards whether or not the user confirmed.
                                await DeleteCartCommand.ExecuteAsync();
                                await _popupService?.PopAsync();
                            })   
                        }
                        ];
            }, true);
        });

    /// <summary>
    /// Sends the line's QuantityDiff to AddItemToItemList, not NewQuantity, so the service receives
    /// a change rather than a total.
    /// </summary>
    private Task SetNewQuanity(ItemCartLineModel cartLineModel) => _popupService.LoadingIndicator(
            async () => await _itemListService
                .AddItemToItemList(cartLineModel.Item.Id, cartLineModel.Quantity.QuantityDiff));
}
