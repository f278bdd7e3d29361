/*
 * Drives a web-based login page inside a MAUI WebView without user input. LogIn points the view at
 * the start URL, hooks the navigation events and waits on one TaskCompletionSource until a
 * redirect, page error, failed load or token cancellation completes it. OnNavigating clears
 * platform cookies at the authorize endpoint and intercepts the end URL or a logout path.
 * OnNavigated fills the cashier number and PIN into the login form and submits it, or collects the
 * form's error list. Each completion path writes _browserResult before completing the task.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using IdentityModel.OidcClient.Browser;
using Microsoft.Maui.Controls;
using System.Threading;
using Microsoft.Maui;
using InStoreApp.Infrastructure.Cookies;
using Microsoft.Extensions.DependencyInjection;

namespace InStoreApp.CustomControls;

public class OnPremAuthWebView : WebView
{
    /// <summary>
    /// Kept so IsBrowserNavigatingToRedirectUri can read EndUrl.
    /// </summary>
    private BrowserOptions _options;
    private BrowserResult _browserResult;
    /// <summary>
    /// Joins the innerHTML of every li in the first form's error alert, appending '$$$' after each;
    /// the bare final expression is the value returned. Errors "A" and "B" give "A$$$B$$$".
    /// </summary>
    private const string GetErrorsJs = @"var errors = '';
    for (let error of document.forms[0].getElementsByClassName('alert error-message')[0].getElementsByTagName('li')) {
        errors += error.innerHTML;
        errors += '$$$';
    }
    errors
    ";

    /// <summary>
    /// Guards the check of e.Url and e.Cancel in OnNavigating.
    /// </summary>
    private readonly Lock _lock = new();
    /// <summary>
    /// RunContinuationsAsynchronously stops the rest of LogIn from running inline inside whichever
    /// handler calls TrySetResult.
    /// </summary>
    private readonly TaskCompletionSource<bool> _tcs = new(TaskCreationOptions.RunContinuationsAsynchronously);
    
    public OnPremAuthWebView()
    {
        Cookies = new System.Net.CookieContainer();
    }

    public async Task<BrowserResult> LogIn(BrowserOptions options,
        string cashierNo,
        string pin,
        CancellationToken cancellationToken = default)
    {
        // The result starts as UserCancel, so LogIn reports a cancel unless a handler sets
        // something else.
        _options = options;
        // Captured by the handler, so cookies are cleared once per LogIn call; if no cookie
        // manager is registered it stays false and the next authorize navigation tries again.
        var cookiesCleared = false;

        // initialize response with cancel
        _browserResult = new BrowserResult
        {
            ResultType = BrowserResultType.UserCancel
        };

        // Handlers are attached before Source is set so the first navigation is seen.
        Navigating += OnNavigating;
        Navigated += OnNavigated;
        Source = new UrlWebViewSource { Url = _options.StartUrl };

        // While LogIn waits, cancelling the token calls OnCancel, which completes the wait with
        // UserCancel.
        using var cancellationRegistration = cancellationToken.Register(OnCancel);
        await _tcs.Task;
        // Detached after completion so later navigations no longer reach the handlers.
        Navigating -= OnNavigating;
        Navigated -= OnNavigated;
        return _browserResult;
        
        void OnNavigating(object s, WebNavigatingEventArgs e)
        {
            try
            {
                using (_lock.EnterScope())
                {
                    // Null URLs and navigations already cancelled elsewhere are ignored.
                    if (e.Url is null || e.Cancel)
                    {
                        return;
                    }
                }

                var navigationUri = new Uri(e.Url);
                
                // clearing cookies before starting login process because consequent logins were acting funny
                // it needs to happen at this point - onnavigating during authorize auth step (https://ip.host:port/connect/authorize)
                if (string.Equals(navigationUri.AbsolutePath, "/connect/authorize", StringComparison.InvariantCultureIgnoreCase) && !cookiesCleared)
                {
                    var cookieMgr = IPlatformApplication.Current?.Services.GetService<ICookieManager>();
                    if (cookieMgr is null)
                    {
                        cookiesCleared = false;
                    }
                    else
                    {
                        cookieMgr.ClearCookies();
                        cookiesCleared = true;
                    }
                }
                
                // See if the page we are navigating to is the redirect uri
                if (!IsBrowserNavigatingToRedirectUri(navigationUri) && !navigationUri.AbsolutePath.Contains("/Account/Logout", StringComparison.InvariantCultureIgnoreCase))
                {
                    // Any navigation other than to the end URL or a logout path loads normally.
                    return;
                }
                // The target page is not loaded; its URI alone becomes the result.
                e.Cancel = true;
                HandleRedirectUri(navigationUri);
            }
            catch (Exception exNav)
            {
                // Any exception here, such as a malformed URL in the Uri constructor, ends the
                // login as UnknownError with no message.
                OnError();
            }
        }

        // async void because it is an event handler; the try/catch keeps exceptions from escaping
        // it.
        async void OnNavigated(object sender, WebNavigatedEventArgs e)
        {
            try
            {
                // Timeout and Failure end as UnknownError, Cancel as UserCancel; Success falls
                // through to the page checks.
                switch (e.Result)
                {
                    case WebNavigationResult.Timeout:
                    case WebNavigationResult.Failure:
                        OnError();
                        return;
                    case WebNavigationResult.Cancel:
                        OnCancel();
                        return;
                }

                if (e.Url is null)
                {
                    return;
                }

                var url = new Uri(e.Url);
                // Only the login page is handled; other loaded pages are ignored.
                if (url.AbsolutePath.Contains("ChainWeb.OnPremIdProvider/Account/Login", StringComparison.InvariantCultureIgnoreCase))
                {
                    var wrongCredsInnerJs = $"document.getElementById('Pin').form.getElementsByClassName('alert error-message').length"; 
                    // The count comes back as a string; "0" means the form shows no error alert,
                    // so credentials are entered.
                    var hasCredsError = await EvaluateJavaScriptAsync(wrongCredsInnerJs);
                    
                    if (string.Equals(hasCredsError, "0", StringComparison.Ordinal))
                    {
                        // JsonSerializer.Serialize yields a quoted, escaped JavaScript string
                        // literal; a null value is sent as "".
                        await EvaluateJavaScriptAsync($"document.getElementById('CashierNumber').value = {JsonSerializer.Serialize(cashierNo ?? string.Empty)};");
                        await EvaluateJavaScriptAsync($"document.getElementById('Pin').value = {JsonSerializer.Serialize(pin ?? string.Empty)};");
                        // Submitting navigates again; if the login page comes back with an error
                        // alert, the else branch reports it.
                        await EvaluateJavaScriptAsync($"document.getElementById('Pin').form.children.button.click();");
                    }
                    else
                    {
                        var errorCountJs = "document.getElementById('Pin').form.getElementsByClassName('alert error-message')[0].getElementsByTagName('li').length";
                        var errorCount = await EvaluateJavaScriptAsync(errorCountJs);
                        string errorMessage = null;
                        
                        // An unparseable or zero count leaves errorMessage null.
                        if (int.TryParse(errorCount, System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.CurrentCulture, out var parsedErrorCount))
                        {
                            if (parsedErrorCount > 0)
                            {
                                errorMessage = await EvaluateJavaScriptAsync(GetErrorsJs);
                            }
                        }
                        
                        OnError(errorMessage);
                    }
                }
            }
            catch (Exception exNav)
            {
                OnError();
            }
        }
    }

    private void OnError(string error = null)
    {
        _browserResult = new BrowserResult { ResultType = BrowserResultType.UnknownError, Error = error };
        // TrySetResult tolerates several paths completing; LogIn never reads the bool.
        _tcs.TrySetResult(false);
    }

    private void OnCancel()
    {
        _browserResult = new BrowserResult { ResultType = BrowserResultType.UserCancel };
        _tcs.TrySetResult(false);
    }

    private bool IsBrowserNavigatingToRedirectUri(Uri uri)
    {
        return !string.IsNullOrEmpty(_options.EndUrl) &&
               uri.AbsoluteUri.StartsWith(_options.EndUrl, StringComparison.InvariantCultureIgnoreCase);
    }

    public void HandleRedirectUri(Uri uri)
    {
        // if user logs in with wrong credentials
        if (uri.Query.Contains("error", StringComparison.InvariantCultureIgnoreCase))
        {
            // Any "error" text in the query yields UnknownError without a message.
            OnError();
            return;
        }

        // Success carries the full redirect URI, query included, as Response.
        _browserResult = new BrowserResult { ResultType = BrowserResultType.Success, Response = uri.AbsoluteUri };
        _tcs.TrySetResult(true);
    }
}
