/*
 * View model for a modal barcode scanner. Initialize asks for camera permission if it is not yet
 * granted. When the scanner reports barcodes, the model clears its camera flag, closes the modal
 * and passes the first barcode's raw text to a command set by the caller. The cleared flag then
 * makes every later detection a no-op.
 */
using System.Windows.Input;
using AsyncAwaitBestPractices.MVVM;
using BarcodeScanning;
using CommunityToolkit.Mvvm.ComponentModel;
using LibMobileMaui.Infrastructure;
using LibMobileMaui.Infrastructure.NavigationService;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Graphics;

namespace InStoreApp.Pages.Scanner
{
    public class ScannerPageModel : ObservableObject, IInitializeAsync
    {
        private bool _isCameraEnabled;
        private readonly INavigationService _navigationService;

        public ScannerPageModel(INavigationService navigationService)
        {
            _navigationService = navigationService;
            CloseIcon = IconsFactory.CreateFontImageSource(FontAwesomeIconsRegular.XMark, Color.FromRgba(255, 255, 255, 0.8));
            _isCameraEnabled = true;
        }

        public ImageSource CloseIcon { get; }

        public bool IsCameraEnabled
        {
            get => _isCameraEnabled;
            set => SetProperty(ref _isCameraEnabled, value);
        }

        /// <summary>
        /// A new command object is built on each read of this property.
        /// </summary>
        public ICommand CloseViewCommand => new AsyncCommand(async () => { await _navigationService.PopModal(true); });

        public ICommand DetectionFinishedCommand =>
            new Command<IReadOnlySet<BarcodeResult>>(result =>
            {
                // Empty result sets are skipped, and so are detections that arrive after an
                // earlier one has cleared the flag.
                if (result.Count == 0 || !IsCameraEnabled)
                    return;

                // The flag is cleared before anything else, so detections raised while the modal
                // is closing return at the check above.
                IsCameraEnabled = false;
                CloseViewCommand.Execute(null);

                // Only one barcode is passed on; if the set holds several, this takes whichever
                // one the set enumerates first.
                string? scanText = result.First().RawValue;
                ProcesScanTextCommand?.Execute(scanText);
            });


        /// <summary>
        /// Set from outside. While it is null, the scanned text is dropped.
        /// </summary>
        public ICommand? ProcesScanTextCommand { get; set; }

        public async Task Initialize()
        {
            PermissionStatus status = await Permissions.CheckStatusAsync<Permissions.Camera>();
            if (status != PermissionStatus.Granted)
            {
                await Permissions.RequestAsync<Permissions.Camera>();
            }
        }
    }
}
