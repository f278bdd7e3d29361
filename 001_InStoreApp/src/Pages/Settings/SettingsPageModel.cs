/*
 * Backs a settings page with two choices: which environment the app targets, and which product
 * identifier (GTIN, SKU, item number or sales code) is the main one. The environment list, the
 * current environment and the switch-visibility flag come from the environment manager when the
 * model is constructed. Initialize reads the identifier from app storage under "MainIdentifier".
 * Picking an option in a radio-button bottom sheet writes the new choice back under that key. Each
 * identifier change updates both the raw key and its localized label, which the language service
 * looks up with the key itself.
 */
using System.Collections.Generic;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using CommunityToolkit.Mvvm.ComponentModel;
using InStoreApp.Infrastructure.Settings;
using InStoreApp.Resources;
using InStoreApp.Services.Language;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.AppStorage;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.Controls;

namespace InStoreApp.Pages.Settings
{
    public class SettingsPageModel : ObservableObject, IInitialize
    {
        /// <summary>
        /// These hold until Initialize loads the stored value, and the label starts as the one for
        /// "ItemNumber".
        /// </summary>
        private string _selectedIdentifier = "ItemNumber";
        private string _selectedIdentifierText = AppResources.ItemNumber;
        private readonly IEnvironmentManager _environmentManager;
        private readonly INavigationService _navigationService;
        private readonly IAppStorage _storageManager;
        private readonly IPopupService _popupService;
        private EnvironmentItem _selectedEnvironmentItem;

        public SettingsPageModel(IEnvironmentManager environmentManager, INavigationService navigationService
                                       , IAppStorage appStorage, IPopupService popupService)
        {
            _environmentManager = environmentManager;
            _navigationService = navigationService;
            _storageManager = appStorage;
            _popupService = popupService;

            // Read once here, so later changes on the manager do not show up in these two
            // properties.
            CanShowSwitchEnvironment = _environmentManager.CanShowSwitchEnvironment();
            Environments = _environmentManager.GetEnvironmentsList();
            _selectedEnvironmentItem = _environmentManager.GetCurrentEnvironmentItem();
        }

        public string SelectedIdentifier
        {
            get => _selectedIdentifier;
            set => SetProperty(ref _selectedIdentifier, value);
        }

        public string SelectedIdentifierText
        {
            get => _selectedIdentifierText;
            set => SetProperty(ref _selectedIdentifierText, value);
        }

        public bool CanShowSwitchEnvironment { get; }
        public List<EnvironmentItem> Environments { get; }

        public EnvironmentItem SelectedEnvironmentItem
        {
            get => _selectedEnvironmentItem;
            set
            {
                // The requested item is not stored. The manager is asked to switch to value.Value,
                // and once that task completes, on the default scheduler, the property takes
                // whatever the manager reports as current. A plain ContinueWith runs whether the
                // switch succeeded or failed. The setter returns before any of this finishes.
                _environmentManager.SwitchEnvironment(value.Value).ContinueWith(_ =>
                                                                                      SetProperty(ref _selectedEnvironmentItem,
                                                                                                  _environmentManager.GetCurrentEnvironmentItem())
                                                                                , TaskScheduler.Default)
                                     .SafeFireAndForget();
            }
        }

        /// <summary>
        /// A new command is built on each read, and it navigates back passing true.
        /// </summary>
        public AsyncCommand GoBackCommand => new AsyncCommand(async () => { await _navigationService.GoBack(true); });

        /// <summary>
        /// Opens a radio bottom sheet through the popup service and fills in its view model in the
        /// callback before the sheet is used.
        /// </summary>
        public AsyncCommand SetMainIdentifierCommand => new AsyncCommand(async () =>
        {
            await _popupService.PushAsync<RadioBottomSheetViewModel>(pagemodel =>
            {
                pagemodel.TitleText = AppResources.MainIdentifier;
                pagemodel.MessageText = AppResources.Select_Identifier;
                pagemodel.RadioButtons = SetRadioButtons();
                // Runs on each selection change and leaves everything unchanged unless the
                // selection is a non-empty string.
                pagemodel.SelectionChangeCommand = new Command(() =>
                {
                    if (pagemodel.SelectedItem is null)
                        return;

                    // The as cast gives null for a selected item that is not a string, and the
                    // next check then returns.
                    string newIdentifier = pagemodel.SelectedItem as string;
                    if (string.IsNullOrEmpty(newIdentifier))
                        return;

                    // The choice is saved to storage first, then the key and its localized label
                    // are updated together so they stay in step.
                    _storageManager.Set("MainIdentifier", newIdentifier);
                    SelectedIdentifier = newIdentifier;
                    SelectedIdentifierText = LanguageService.Instance[newIdentifier];
                });
                pagemodel.FontFamily = "Roboto";
                pagemodel.IsSeparatorVisible = true;
            }, true);
        });

        /// <summary>
        /// Builds four new buttons on every call. Each Value is the key that the selection command
        /// stores. IsChecked marks the button whose key matches SelectedIdentifier, ignoring case,
        /// so no button starts checked if the current value matches none of the four keys.
        /// </summary>
        public List<RadioButton> SetRadioButtons()
            => new List<RadioButton>
               {
                   new RadioButton
                   {
                       Content = AppResources.GTIN,
                       Value = "GTIN",
                       IsChecked = string.Equals(SelectedIdentifier, "GTIN", StringComparison.OrdinalIgnoreCase)
                   },
                   new RadioButton
                   {
                       Content = AppResources.SKU,
                       Value = "SKU",
                       IsChecked = string.Equals(SelectedIdentifier, "SKU", StringComparison.OrdinalIgnoreCase)
                   },
                   new RadioButton
                   {
                       Content = AppResources.ItemNumber,
                       Value = "ItemNumber",
                       IsChecked = string.Equals(SelectedIdentifier, "ItemNumber", StringComparison.OrdinalIgnoreCase)
                   },
                   new RadioButton
                   {
                       Content = AppResources.SalesCode,
                       Value = "SalesCode",
                       IsChecked = string.Equals(SelectedIdentifier, "SalesCode", StringComparison.OrdinalIgnoreCase)
                   },
               };

        public void GetIdentifiers()
        {
            // When storage gives back null, the identifier becomes an empty string rather than
            // keeping the "ItemNumber" default, and the label is then looked up with that key.
            SelectedIdentifier = _storageManager.Get("MainIdentifier", null) ?? string.Empty;
            SelectedIdentifierText = LanguageService.Instance[SelectedIdentifier];
        }

        /// <summary>
        /// Meets IInitialize by loading the stored identifier and its label.
        /// </summary>
        public void Initialize()
            => GetIdentifiers();
    }
}
