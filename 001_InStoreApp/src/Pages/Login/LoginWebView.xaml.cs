/*
 * Serves as the browser for the OIDC client's login. It shows this page as a popup, lets the
 * embedded AuthWebView sign in with the stored cashier number and PIN, then closes the popup and
 * returns the result.
 */
using IdentityModel.OidcClient.Browser;
using IBrowser = IdentityModel.OidcClient.Browser.IBrowser;
using LibMobileMaui.Infrastructure.PopupService;
using InStoreApp.Models.Authentication;
using Mopups.Interfaces;

namespace InStoreApp.Pages.Login;

public partial class LoginWebView : IBrowser
{
    private readonly IPopupService _popupService;
    private readonly CashierCredentials _credentials;
    
    
    public LoginWebView(CashierCredentials credentials,IPopupService popupService)
    {
        InitializeComponent();
        _credentials = credentials;
        _popupService = popupService;
    }

    public async Task<BrowserResult> InvokeAsync(BrowserOptions options, CancellationToken cancellationToken = new CancellationToken())
    {
        
        // Popup changes are wrapped in main-thread calls so they touch the UI correctly whatever
        // thread the OIDC client calls from.
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            await _popupService.PushAsync(this);
        });
        
        // Awaited between push and pop, so the popup stays visible for the whole login.
        BrowserResult result = await AuthWebView.LogIn(options, _credentials.CashierNumber, _credentials.Pin, cancellationToken);
        
        await MainThread.InvokeOnMainThreadAsync(async () =>
        {
            await _popupService.PopAsync();
        });
        
        return result;
    }
}
