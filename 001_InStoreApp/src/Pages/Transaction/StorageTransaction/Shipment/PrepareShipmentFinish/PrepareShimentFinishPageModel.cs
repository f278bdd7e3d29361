/*
 * Drives the last step of preparing a shipment: it builds the summary rows from the cart, lets the
 * user set blue-container and pallet counts through a packaging bottom sheet, and completes or
 * discards the shipment through the prepare-shipment service. The counts are held in Pallets and
 * BlueConteiners, which start at 0. They are shown in the summary and passed to
 * CompletePrepareShipment on confirm. SetSummaryInfo only appends rows, so any rebuild must clear
 * SummaryInfo first, as SetPalletsAndBlueContainers does. A successful completion navigates to the
 * done page, and a successful delete goes back to the home page.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.State;
using InStoreApp.Pages.Transaction.Base.BaseFinishTransaction;
using InStoreApp.Services.StorageTransaction.PrepareShipment;
using InStoreApp.Infrastructure.Popup;
using System.Windows.Input;
using InStoreApp.Models.Summary;
using InStoreApp.Bottomsheets.Packaging;
using InStoreApp.Models.Shipment;
using System.Globalization;
using System.Linq;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Pages.Transaction.StorageTransaction.Shipment.PrepareShipmentDone;
using InStoreApp.Services.Configuration.QuickActions;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.StorageTransaction.Shipment.PrepareShipmentFinish
{
    /// <summary>
    /// Prepare shipment finish page model
    /// </summary>
    public class PrepareShimentFinishPageModel : FinishTransactionPageModel
    {
        private readonly IPrepareShipmentService _prepareShipmentService;
        private readonly ISamplePopups _samplePopups;
        private readonly INavigationService _navigationService;
		private readonly IPopupService _popupService;

		/// <summary>
		/// Initializes a new instance of the <see cref="PrepareShimentFinishPageModel"/> class.
		/// </summary>
		public PrepareShimentFinishPageModel(
            IAppState appState,
            IPrepareShipmentService prepareShipmentService,
            INavigationService navigationService,
            IPopupService popupService,
            IQuickActionsManager quickActionsManager,
            ISamplePopups samplePopups) : 
                base(appState, navigationService, popupService, quickActionsManager)
        {
            _prepareShipmentService = prepareShipmentService;
            _samplePopups = samplePopups;

			// The base class also receives these services; they are kept here as well for the
			// popup and navigation calls in this class.
			_navigationService = navigationService;
			_popupService = popupService;
        }

        /// <summary>
        /// Gets or sets the Pallets count
        /// </summary>
        public int Pallets { get; set; }

        /// <summary>
        /// Get or sets the Blue Conteiners count
        /// </summary>
        public int BlueConteiners { get; set; }

        /// <summary>
        /// Set summary info
        /// </summary>
        public override void SetSummaryInfo()
        {
            // Cast throws InvalidCastException if any cart line is not a
            // PrepareShipmentCartLineModel. An empty cart gives 0 storages and a quantity of 0.
            var storages = Cart.Lines.Cast<PrepareShipmentCartLineModel>().ToList();

            SummaryInfo.Add(new(LanguageService.Instance["Number_storages"], storages.Count.ToString()));
            SummaryInfo.Add(new(LanguageService.Instance["Quantity"], storages.Sum(x => x.Storage.Quantity).ToString(CultureInfo.CurrentCulture)));
            // Both packaging rows get the same command, so tapping either one opens a single sheet
            // that edits both counts together.
            SummaryInfo.Add(new(LanguageService.Instance["Packaging_BlueConteiners"], BlueConteiners.ToString(CultureInfo.CurrentCulture)) { Command = new AsyncCommand(SetPalletsAndBlueContainers) });
            SummaryInfo.Add(new(LanguageService.Instance["Packaging_Pallets"], Pallets.ToString(CultureInfo.CurrentCulture)) { Command = new AsyncCommand(SetPalletsAndBlueContainers) });

            OnPropertyChanged(nameof(SummaryInfo));
        }

        /// <summary>
        /// Open packaging popup to set Pallets and Blue Conteiners
        /// </summary>
        public async Task SetPalletsAndBlueContainers()
        {
			// The sheet is prefilled with the current counts, so opening it and returning without
			// a new tuple leaves the shown values unchanged.
			var result = await _popupService.PushAsync<PackagingBottomsheetModel>(inputModel =>
			{
				inputModel.TitleText = LanguageService.Instance["Packaging"];
				inputModel.MessageText = LanguageService.Instance["Packaging_Description"];
				inputModel.Pallets = Pallets;
				inputModel.BlueConteiners = BlueConteiners;
			}, true);

			// Only a tuple of two ints updates the counts, with the first element becoming
			// BlueConteiners and the second Pallets. Any other result, such as null, keeps both
			// values as they were.
			if (result is (int blueConteiners, int pallets))
			{ //Un-pack tuple
				BlueConteiners = blueConteiners;
				Pallets = pallets;
			}

			// Cleared before the rebuild because SetSummaryInfo appends rows. Without this, the 4
			// rows would become 8 on the first edit.
			SummaryInfo.Clear();
            SetSummaryInfo();
        }

        /// <summary>
        /// Complete prepare shipment
        /// </summary>
        public override ICommand Confirm => new AsyncCommand(async () =>
        {
            bool success;

            // Completion is attempted only when CheckComment passes. Otherwise success stays false
            // and the user remains on this page.
            if (await CheckComment())
            {
                success = await _prepareShipmentService.CompletePrepareShipment(BlueConteiners, Pallets, Comment);
            }
            else
            {
                success = false;
            }

            // Navigation happens only when the service reports success, so a failed completion
            // leaves the page and its counts in place.
            if (success)
            {
                await _navigationService.NavigateTo<PrepareShipmentDonePageModel>();
            }
        });

        /// <summary>
        /// Command for delete prepare shipment
        /// </summary>
        public override AsyncCommand DeleteCartCommand => new(async () =>
        {
            // Comparing with true makes a null answer from the discard prompt count as no.
            bool delete = await _samplePopups.AskAboutDiscard() == true;
            if (delete == true)
            {
                // The same variable now holds the service result, so a failed delete keeps the
                // user on this page instead of going home.
                delete = await _prepareShipmentService.DeletePrepareShipment();
            }

            if (delete)
            {
                BackToHomePage.Execute(null);
            }
        });
    }
}
