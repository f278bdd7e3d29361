/*
 * Page model for preparing a shipment. Scanned numeric codes are added to the shipment cart as
 * storage units, lines can be removed from their action sheet, and finishing asks for packaging
 * counts before it navigates to the finish page. Every cart change goes through
 * IPrepareShipmentService, and this class only reacts to scans and button taps. Putting the cart
 * on hold is possible from the back command, after the user confirms, and from the settings sheet,
 * without a confirmation. Both paths pause the cart and then return to the root page.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure;
using InStoreApp.Models.Cart;
using InStoreApp.Models.Shipment;
using InStoreApp.Pages.Transaction.StorageTransaction.BaseStorageTransaction;
using InStoreApp.Pages.Transaction.StorageTransaction.Shipment.PrepareShipmentFinish;
using InStoreApp.Resources.Styles;
using InStoreApp.Resources;
using InStoreApp.Services.Language;
using InStoreApp.Services.StorageTransaction.PrepareShipment;
using InStoreApp.Services.StorageTransaction.Storage;
using InStoreBackend.Contracts.Common.Transactions;
using InStoreBackend.Contracts.Storages;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using System.Globalization;
using InStoreApp.Bottomsheets.Packaging;
using InStoreApp.Pages.Transaction.ItemTransaction;

namespace InStoreApp.Pages.Transaction.StorageTransaction.Shipment.PrepareShipment;

public class PrepareShipmentPageModel : StorageTransactionPageModel
{
    private readonly IPrepareShipmentService _prepareShipmentService;

    public PrepareShipmentPageModel(TransactionPageDependencies dependencies, IPrepareShipmentService prepareShipmentService, IStorageService storageService) : base(dependencies, storageService)
    {
        _prepareShipmentService = prepareShipmentService;
    }

    public override string Title => LanguageService.Instance["Transaction_PrepareShipment"];

    /// <summary>
    /// Only a PrepareShipmentCartModel is accepted, so carts that belong to other transaction types
    /// are not opened here.
    /// </summary>
    public override bool IsCartCompatible(CartModel cart)
    {
        return cart is PrepareShipmentCartModel;
    }

    /// <summary>
    /// The back command does not simply navigate back. It goes through PutOnHoldCart, which can
    /// leave the user on this page.
    /// </summary>
    public override AsyncCommand BackCommand => new(PutOnHoldCart);

    public override AsyncCommand FinishCartCommand => new(async () =>
    {
        // An empty cart shows an error and stops before the packaging sheet opens.
        if (Cart.Lines.Count == 0)
        {
            await _dependencies.PopupService.DisplayInformationPopup(LanguageService.Instance["Error"], LanguageService.Instance["EmptyCartMessage_PrepareShipment"], LanguageService.Instance["Ok"]);
            return;
        }

        var result = await _popupService.PushAsync<PackagingBottomsheetModel>(inputModel =>
        {
            inputModel.TitleText = LanguageService.Instance["Packaging"];
            inputModel.MessageText = LanguageService.Instance["Packaging_Description"];
        });

        // The counts default to 0. Any sheet result that is not a pair of ints, such as null,
        // still leads to the finish page with 0 blue containers and 0 pallets.
        var blueConteinersPackages = 0;
        var palletsPackages = 0;
        if (result is (int blueConteiners, int pallets))
        {
            blueConteinersPackages = blueConteiners;
            palletsPackages = pallets;
        }

        // Navigation runs inside the loading indicator, so the indicator stays visible while the
        // finish page is being prepared.
        await _dependencies.PopupService.LoadingIndicator(async () =>
            {
                await _dependencies.NavigationService.NavigateTo<PrepareShimentFinishPageModel>(pageModel =>
                {
                    pageModel.BlueConteiners = blueConteinersPackages;
                    pageModel.Pallets = palletsPackages;
                });
            }
        );
    });

    public override List<BottomSheetButtonModel> SettingsButtons
    {
        get
        {
            // Unlike BackCommand, this button pauses the cart without asking the user first.
            var putOnHoldButton = new BottomSheetButtonModel
            {
                IconFont = "\ue035",
                IconColor = Helpers.IsLightTheme()
                    ? AppColors.TextDefault
                    : AppColors.TextDefaultDark,
                Text = LanguageService.Instance["PutOnHold"],
                ClickCommand =
                    new AsyncCommand(async () =>
                    {
                        // The settings sheet is popped after the pause and before the app returns
                        // to root, so the sheet is not left open over the root page.
                        await _prepareShipmentService.PauseCart();
                        await _popupService.PopAsync();
                        await _navigationService.GoBackToRoot();
                    })
            };

            // The put-on-hold button is placed first, ahead of the settings buttons from the base
            // class.
            return [putOnHoldButton, .. base.SettingsButtons];
        }
    }

    public override List<BottomSheetButtonModel> CreateBottomSheetButtons(StorageCartLineModel cartLineModel)
    {
        // The base class returns the "view content" button, so the final order of the sheet is
        // "view content" followed by "remove".
        var buttons = base.CreateBottomSheetButtons(cartLineModel);

        var removeButton = new BottomSheetButtonModel
        {
            IconFont = "\ue14c",
            IconColor = Helpers.IsLightTheme()
                ? AppColors.ErrorInput
                : AppColors.ErrorInputDark,
            Text = AppResources.RemoveStorageUnit,
            ClickCommand = new AsyncCommand(async () =>
            {
                await _popupService.LoadingIndicator(async () =>
                {
                    // The storage is deleted by its external identifier, and the action sheet is
                    // closed only after the delete call has finished, all while the loading
                    // indicator is shown.
                    await _prepareShipmentService.DeleteStorageFromPrepareShipment(cartLineModel.Storage.ExternalIdentifier);
                    await _popupService.PopAsync();
                });
            }
            )
        };

        // This null check is here because the base signature allows a null list. In that case the
        // sheet holds only the remove button.
        if (buttons != null)
        {
            buttons.Add(removeButton);
            return buttons;
        }

        return [removeButton];
    }

    private async Task PutOnHoldCart()
    {
        var response = await _dependencies.PopupManager.AskAboutPutOnHold();
        // The response is a nullable bool. Only an explicit true pauses the cart, while false or
        // null keeps the user on the page.
        if (response == true)
        {
            await _prepareShipmentService.PauseCart();
            await _navigationService.GoBackToRoot();
        }
    }

    protected override async Task HandleItemScanned(string scanData, TransactionType? transactiontype = null)
    {
        int storageExternalId;
        // The scan is parsed with NumberStyles.Number in the current culture. Under en-US, "1,234"
        // becomes 1234, while a value such as "ABC" is ignored without any message. The
        // transactiontype argument is not used.
        if (scanData == null || !int.TryParse(scanData, NumberStyles.Number, CultureInfo.CurrentCulture, out storageExternalId))
        {
            return;
        }

        await _prepareShipmentService.AddStorageToPrepareShipment(storageExternalId);
    }
}
