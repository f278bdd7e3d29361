/*
 * Final review step of an item list, where the user confirms, discards or renames the list.
 * Confirm checks the comment, asks the item list service to complete the list with it, and opens
 * the done page only if both succeed. Discard asks first, deletes through the service and goes
 * back home on success. The list name is held in the static IItemListService.ItemListName, read by
 * the summary row and the rename sheet and updated only after the service accepts a new name.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.Popup;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Item.ItemList;
using InStoreApp.Models.Summary;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Pages.Transaction.ItemTransaction.Item.ItemList.ItemListDone;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.ItemTransaction.ItemList;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Mopups.Interfaces;

namespace InStoreApp.Pages.Transaction.ItemTransaction.Item.ItemList.ItemListFinish;

public partial class ItemListFinishPageModel : FinishTransactionPageModel
{
    ISamplePopups _samplePopups;
    private readonly IItemListService _itemListService;
    private readonly INavigationService _navigationService;
    private readonly IPopupService _popupService;

    public ItemListFinishPageModel(
        IAppState appState,
        IItemListService itemListService,
        INavigationService navigationService,
        IPopupService popupService,
        IQuickActionsManager quickActionsManager,
        ISamplePopups samplePopups)
        : base(appState, navigationService, popupService, quickActionsManager)
    {
        _samplePopups = samplePopups;
        _itemListService = itemListService;
        _navigationService = navigationService;
        _popupService = popupService;
    }

    public override string Title => LanguageService.Instance["Transaction_ItemList"];
    public override string TransactionNote => LanguageService.Instance["Description"];

    /// <summary>
    /// Hides the base Cart with a typed view of the shared _cart field; the getter casts directly,
    /// so it throws if _cart holds any other cart type.
    /// </summary>
    public new ItemListCartModel Cart
    {
        get => (ItemListCartModel)_cart;
        set => SetProperty(ref _cart, value);
    }

    public override ICommand Confirm => new AsyncCommand(async () => await _popupService.LoadingIndicator(async () =>
    {
        // Each step runs only if the previous one returned true, so a failed comment check skips
        // completion and a failed completion keeps the user on this page.
        bool result = await CheckComment();

        if (result)
        {
            result = await _itemListService.CompleteItemList(Comment);
        }


        if (result)
        {
            await _popupService.LoadingIndicator(async () =>
            {
                await _navigationService.NavigateTo<ItemListDonePageModel>(animated: true);
            }, 150);
        }
    }, 150));

    public override AsyncCommand DeleteCartCommand => new AsyncCommand(async () =>
    {
        // The answer is a nullable bool; below, null counts as no, so nothing is deleted and the
        // page stays open.
        var wantToDelete = await _samplePopups.AskAboutDiscard();

        await _popupService.LoadingIndicator(async () =>
        {
            bool result = wantToDelete ?? false;

            if (result)
            {
                result = await _itemListService.DeleteItemList();
            }

            if (result)
            {
                BackToHomePage.Execute(null);
            }
        }, 150);
    });


    /// <summary>
    /// Adds a tappable name row that opens the rename sheet before letting the base add its rows;
    /// the ! suppresses the nullable warning on the static name.
    /// </summary>
    public override void SetSummaryInfo()
    {
        SummaryInfo.Add(new SummaryInfo(LanguageService.Instance["ItemDetailsField_Name"],
                                            IItemListService.ItemListName!)
        {
            Command = new AsyncCommand(EditItemListName),
        });

        base.SetSummaryInfo();
    }

    private Task EditItemListName()
    {
        return _popupService.PushAsync<InputBottomSheetViewModel>(actionModel =>
        {
            actionModel.UserInputValue = IItemListService.ItemListName ?? string.Empty;
            actionModel.MessageText = LanguageService.Instance["EditName"];
            actionModel.FooterButtons = [
                new BottomSheetButtonModel
                {
                    Text = LanguageService.Instance["Save"],
                    ClickCommand = new AsyncCommand(async () =>
                    {
                        // Closes the sheet, then sends the rename; the static name changes only
                        // when ChangeName returns true, so a rejected name keeps the old value.
                        await _popupService.PopAsync(true);

                        await _popupService.LoadingIndicator(async () =>
                        {
                            if (await _itemListService.ChangeName(actionModel.UserInputValue))
                            {
                                IItemListService.ItemListName = actionModel.UserInputValue;
                            }
                        }, 150);

                        // Clearing first is needed because SetSummaryInfo only adds rows; without
                        // it every save would append a second copy of the summary. The rebuild
                        // runs even when the rename failed.
                        SummaryInfo.Clear();
                        SetSummaryInfo();
                    }),
                    IsPrimary = true
                }];
            actionModel.EntryHasBorder = true;
        }, true);
    }
}
