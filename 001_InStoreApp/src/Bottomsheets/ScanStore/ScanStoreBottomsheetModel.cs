/*
 * Drives a bottom sheet that takes a store QR code from either a hardware scanner event or a modal
 * camera scanner page, then sends both paths through HandleScannedData. ProcessScanResult parses
 * the text as a JSON StoreQrCode, asks the login API for the tenant's login URL, and saves the
 * tenant ID and store info to app storage. Only when every check passes does it set _scannedQrCode
 * and _tenantLoginUrl, which HandleScannedData then reads to close the sheet and open the cashier
 * login page. OnAppearing and OnDisappearing must be called in pairs, so that the scanner event
 * handler is added once and removed again.
 */
using System.Text.Json;
using System.Windows.Input;
using AsyncAwaitBestPractices;
using AsyncAwaitBestPractices.MVVM;
using InStoreApp.Infrastructure.ErrorHandling;
using InStoreApp.Infrastructure.Scanner;
using InStoreApp.Models;
using InStoreApp.Models.Authentication;
using InStoreApp.Pages.Login;
using InStoreApp.Pages.Scanner;
using InStoreApp.Services.Language;
using InStoreBackend.Client.LoginApi;
using LibMobileMaui.Controls.BottomSheet;
using LibMobileMaui.Infrastructure.AppStorage;
using LibMobileMaui.Infrastructure.Configuration;
using LibMobileMaui.Infrastructure.NavigationService;
using LibMobileMaui.Infrastructure.PopupService;
using Microsoft.Maui.ApplicationModel;
using Mopups.Interfaces;

namespace InStoreApp.Bottomsheets.ScanStore;

public class ScanStoreBottomsheetModel(
    INavigationService navigationService,
    IErrorPopupManager errorPopupManager,
    ILoginApiClient loginApiClient,
    IAppStorage appStorage,
    IPopupService popupService,
    IScannerService scanner,
    ILibConfig libConfig) : BottomSheetPopupViewModel(popupService, libConfig), IPageLifecycleAware
{
    private readonly INavigationService _navigationService = navigationService;
    private readonly IErrorPopupManager _errorPopupManager = errorPopupManager;
    private readonly ILoginApiClient _loginApiClient = loginApiClient;
    private readonly IAppStorage _appStorage = appStorage;
    private readonly IScannerService _scanner = scanner;
    private readonly IPopupService _popupService = popupService;
    /// <summary>
    /// Stays null until a scan passes every check, and HandleScannedData treats a non-null value as
    /// success.
    /// </summary>
    private StoreQrCode? _scannedQrCode;

    /// <summary>
    /// Assigned together with _scannedQrCode, so it is read only after it has been set.
    /// </summary>
    private string _tenantLoginUrl = null!;

    /// <summary>
    /// Each read of the property builds a new AsyncCommand around Scan.
    /// </summary>
    public ICommand UseCameraCommand => new AsyncCommand(Scan);

    /// <summary>
    /// Must be set when the model is created, and is passed unchanged to the cashier login page.
    /// </summary>
    public required ICommand LogInWithEntraCommand { get; set; }

    /// <summary>
    /// With a hardware scanner, it subscribes and waits for scans. Without one, it closes this
    /// sheet and opens the camera at once, and neither call is awaited.
    /// </summary>
    public void OnAppearing()
    {
        if (_scanner.HasScanner)
        {
            _scanner.OnItemScanned += ScannerOnItemScanned;
            return;
        }

        _popupService.PopAsync().SafeFireAndForget();
        Scan().SafeFireAndForget();
    }

    public void OnDisappearing()
    {
        // Removes the handler added in OnAppearing, so scans arriving after the sheet is gone no
        // longer trigger navigation.
        if (_scanner.HasScanner)
        {
            _scanner.OnItemScanned -= ScannerOnItemScanned;
        }
    }

    private Task Scan() =>
        _navigationService.PushModal<ScannerPageModel>(
            model =>
            {
                model.ProcesScanTextCommand = new AsyncCommand<string>(
                    async scanString =>
                    {
                        // A null result is ignored and the camera page stays open.
                        if (scanString is null)
                        {
                            return;
                        }

                        // The camera modal closes before the data is handled, so that later popups
                        // and navigation start from the page underneath it.
                        await _navigationService.PopModal(true);
                        await HandleScannedData(scanString);
                    });
            }, animated: true);

    private async Task ProcessScanResult(string qrContent)
    {
        StoreQrCode? storeQrCode;
        // Invalid JSON throws here. That case and a missing or blank TenantId show the same QR
        // code error and leave the stored state unchanged.
        try
        {
            storeQrCode = JsonSerializer.Deserialize<StoreQrCode>(qrContent);
        }
        catch
        {
            await _errorPopupManager.ShowErrorPopup(
                LanguageService.Instance["Error_QrCode"],
                LanguageService.Instance["Error_QrCode_Description"]);
            return;
        }

        if (storeQrCode is null || string.IsNullOrWhiteSpace(storeQrCode.TenantId))
        {
            await _errorPopupManager.ShowErrorPopup(
                LanguageService.Instance["Error_QrCode"],
                LanguageService.Instance["Error_QrCode_Description"]);
            return;
        }

        var loginUrl = await _loginApiClient.GetTenantLoginUrl(storeQrCode.TenantId);

        // A null URL means the tenant is not supported, and nothing is stored.
        if (loginUrl is null)
        {
            await _errorPopupManager.ShowErrorPopup(
                LanguageService.Instance["Error_TenantNotSupported"],
                LanguageService.Instance["Error_TenantNotSupported_Description"]);
            return;
        }

        // Values are saved only after the tenant login URL has been confirmed.
        _appStorage.Set("TenantId", storeQrCode.TenantId);
        _appStorage.Set("StoreInfo", storeQrCode.StoreInfo);

        _tenantLoginUrl = loginUrl;
        _scannedQrCode = storeQrCode;
    }

    private void ScannerOnItemScanned(object? sender, ItemScanned e)
    {
        var scannedData = e.Data;
        // Null or empty scanner data is dropped without showing an error.
        if (string.IsNullOrEmpty(scannedData))
        {
            return;
        }

        HandleScannedData(scannedData).SafeFireAndForget();
    }

    private async Task HandleScannedData(string scannedData)
    {
        // Processing runs behind the loading indicator. Afterwards _scannedQrCode shows whether a
        // valid code was accepted.
        await _popupService.LoadingIndicator(async () => await ProcessScanResult(scannedData), 150);
        if (_scannedQrCode is null)
        {
            return;
        }

        // Popup and navigation calls are sent to the UI thread, whichever thread raised the scan.
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            await _popupService.PopAsync();
            await _navigationService.ReplaceOrNavigateTo<CashierLoginPageModel>((model) =>
            {
                model.TenantLoginUrl = _tenantLoginUrl;
                model.StoreInfo = _scannedQrCode.StoreInfo;
                model.LogInWithEntraCommand = LogInWithEntraCommand;
                // Cashier number and PIN are cleared so that the login page starts with empty
                // fields.
                model.CashierNumber = string.Empty;
                model.Pin = string.Empty;
            }, true);
        });
    }
}
