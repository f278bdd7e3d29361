/*
 * Base page model for transaction pages whose cart lines are storage units instead of items. It
 * lets the user search storages, opens an action sheet for a cart line, and shows a storage's
 * content. Storages and their details are loaded through IStorageService behind a loading
 * indicator, then handed to bottom sheets through the popup service. The "view content" button and
 * the details command both lead to GoToStorageDetails. Subclasses add their own actions to the
 * sheet by overriding CreateBottomSheetButtons.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.ShipmentStorageContent;
using InStoreApp.Bottomsheets.StorageSearch;
using InStoreApp.Models.Cart;
using InStoreApp.Pages.Transaction.Base.BaseTransaction;
using InStoreApp.Resources;
using InStoreApp.Resources.Styles;
using InStoreApp.Services.Language;
using InStoreApp.Services.StorageTransaction.Storage;
using LibMobileMaui.Controls.BottomSheet;
using System.Windows.Input;
using InStoreApp.Models.Shipment.Storages;
using InStoreApp.Pages.Transaction.ItemTransaction;
using InStoreBackend.Contracts.Storages;

namespace InStoreApp.Pages.Transaction.StorageTransaction.BaseStorageTransaction;

public abstract class StorageTransactionPageModel : TransactionPageModel
{
    private readonly IStorageService _storageService;
    /// <summary>
    /// Protected so that subclasses can use the service bundle directly, as
    /// PrepareShipmentPageModel does for PopupManager and NavigationService.
    /// </summary>
    protected readonly TransactionPageDependencies _dependencies;

    protected StorageTransactionPageModel(TransactionPageDependencies dependencies, IStorageService storageService) : base(dependencies)
    {
        _storageService = storageService;
        _dependencies = dependencies;
    }

    /// <summary>
    /// This expression-bodied property builds a new command each time it is read. It loads only the
    /// storage categories listed by StorageSearchBottomsheetModel.
    /// </summary>
    public override AsyncCommand SearchForCommand => new(async () =>
    {
        var storages = await _dependencies.PopupService.LoadingIndicator(_storageService.GetStorages(StorageSearchBottomsheetModel.StorageCategories), 150);
        var storagesModel = storages.Select(StorageModel.FromStorage).ToList();

        await _popupService.PushAsync<StorageSearchBottomsheetModel>(inputModel =>
        {
            inputModel.TitleText = LanguageService.Instance["AddStorage"];
            // The original collection and the display collection start out as the same list
            // instance.
            inputModel.CollectionSourceOriginal = storagesModel;
            inputModel.CollectionDisplay = storagesModel;
            inputModel.ResultsText = LanguageService.Instance["Results"];
            // This line requires the sheet to offer at least one sorting option, because index 0
            // is read without a check.
            inputModel.SelectedSortingOption = inputModel.SortingOptions[0];
        });
    }
    );

    public override ICommand ExpandCommand => new AsyncCommand<StorageCartLineModel?>(async (cartLineModel) =>
    {
        // If the line is null or has no storage, the command returns without opening a sheet.
        if (cartLineModel == null || cartLineModel.Storage == null)
        {
            return;
        }

        await _popupService.PushAsync<ActionsBottomSheetViewModel>(pageModel =>
        {
            // The title is the external identifier prefixed with '#', so storage 42 gives "#42".
            pageModel.TitleText = $"#{cartLineModel.Storage.ExternalIdentifier}";
            pageModel.ActionButtons = CreateBottomSheetButtons(cartLineModel);
        });
    });

    public override ICommand GoToDetailsCommand => new AsyncCommand<StorageCartLineModel?>(async (cartLineModel) =>
    {
        if (cartLineModel == null || cartLineModel.Storage == null)
        {
            return;
        }

        await GoToStorageDetails(cartLineModel.Storage.ExternalIdentifier);
    });

    /// <summary>
    /// The return type is nullable and virtual so overrides can change it, but this base version
    /// always returns a list holding the one "view content" button.
    /// </summary>
    public virtual List<BottomSheetButtonModel>? CreateBottomSheetButtons(StorageCartLineModel cartLineModel)
    {
        var viewContentButton = new BottomSheetButtonModel
        {
            IconFont = "\ue417",
            IconColor = AppColors.PrimaryDefault,
            Text = AppResources.ViewContent,
            ClickCommand = new AsyncCommand(async () =>
            {
                // The action sheet is popped first, so the content sheet opens in its place and is
                // not stacked on top of it.
                await _popupService.PopAsync();
                await GoToStorageDetails(cartLineModel.Storage.ExternalIdentifier);
            }
            )
        };

        return [viewContentButton];
    }

    public async Task GoToStorageDetails(int storageId)
    {
        var details = await _popupService.LoadingIndicator<StorageDetails?>(_storageService.GetStorageDetails(storageId), 150);

        // If no details come back, nothing is shown and the user gets no message.
        if (details == null)
        {
            return;
        }

        await _popupService.PushAsync<ShipmentStorageContentBottomsheetModel>(pagemodel =>
        {
            pagemodel.TitleText = $"#{details.Storage.ExternalIdentifier}";
            pagemodel.StorageDetails = StorageDetailsModel.FromStorageDetails(details);
        });
    }
}
