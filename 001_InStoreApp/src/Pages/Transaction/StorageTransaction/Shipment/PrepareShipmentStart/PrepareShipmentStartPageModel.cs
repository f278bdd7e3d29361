/*
 * Entry page for preparing a shipment. It exposes an access check read from the app state and a
 * back command. It also has a command that loads storage units behind a loading indicator,
 * converts each one with StorageModel.FromStorage, and opens the storage search bottom sheet with
 * the results. Each read of the command properties creates a new AsyncCommand.
 */
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Bottomsheets.StorageSearch;
using InStoreApp.Infrastructure.State;
using InStoreApp.Models.Shipment.Storages;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Storages;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Services.StorageTransaction.PrepareShipment;
using InStoreApp.Services.StorageTransaction.Storage;
using System.Windows.Input;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Transaction.StorageTransaction.Shipment.PrepareShipmentStart
{
    public class PrepareShipmentStartPageModel
    {
        private IPopupService _popupService;
        private readonly IStorageService _storageService;
        private readonly IAppState _appState;
        private readonly IPrepareShipmentService _prepareShipmentService;
		private readonly INavigationService _navigationService;

		public PrepareShipmentStartPageModel(
            IPopupService popupService,
            IStorageService storageService,
            IAppState appState,
            IPrepareShipmentService prepareShipmentService,
			INavigationService navigationService)
        {
            _popupService = popupService;
            _storageService = storageService;
            _appState = appState;
            _prepareShipmentService = prepareShipmentService;
			_navigationService = navigationService;
		}

        #region Commands and parameters

		/// <summary>
		/// Command for go back in navigation
		/// </summary>
		public virtual ICommand GoBackCommand => new AsyncCommand(async () =>
		{
			await _navigationService.GoBack();
		});

		/// <summary>
		/// Command for choosing the first storage unit; the search sheet creates the shipment when a
		/// unit is picked
		/// </summary>
		public ICommand GoToPrepareShipment => new AsyncCommand(async () =>
		{
			// A null result from the storage service becomes an empty collection, so the sheet
			// still opens and shows no results rather than failing in Select.
			var storages = await _popupService.LoadingIndicator(_storageService.GetStorages(StorageSearchBottomsheetModel.StorageCategories), 150) ?? [];
			var storagesModel = storages.Select(StorageModel.FromStorage).ToList();

			await _popupService.PushAsync<StorageSearchBottomsheetModel>(inputModel =>
			{
				// The original and display collections are given the same list instance.
				inputModel.CollectionSourceOriginal = storagesModel;
				inputModel.CollectionDisplay = storagesModel;
				inputModel.ResultsText = LanguageService.Instance["Results"];
				// Preselects the first sorting option. This requires SortingOptions to have at
				// least one entry, or the index access fails.
				inputModel.SelectedSortingOption = inputModel.SortingOptions[0];
			});
		});

		#endregion

		#region Properties

		/// <summary>
		/// Check user access
		/// </summary>
		public bool HasAccessToPrepareShipment => _appState.UserHasAccessTo(CashierOperation.PrepareShipment);

		#endregion
	}
}
