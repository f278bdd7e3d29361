// Stands in for the phone's browser engine behind a MAUI WebView (the platform part the WebView's
// handler drives): it loads pages over HTTP with the app's cookies (the CookieManager's container,
// which the app clears), raises Navigating and Navigated as a browser does (each redirect on its
// own; a cancelled navigation goes no further) and keeps the loaded HTML's first form.
// It is not a JavaScript engine: it answers only the script shapes the app's sign-in web view
// (OnPremAuthWebView) runs against that form, and null to anything else:
//   document.getElementById('<id>').form.getElementsByClassName('<classes>').length
//   document.getElementById('<id>').form.getElementsByClassName('<classes>')[0].getElementsByTagName('li').length
//   the loop over document.forms[0].getElementsByClassName('<classes>')[0].getElementsByTagName('li')
//     that joins each li's innerHTML followed by '$$$'
//   document.getElementById('<id>').value = <string literal>;
//   document.getElementById('<id>').form.children.<name>.click();   (submits the form)
using System.Net;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.RegularExpressions;
using InStoreApp.Infrastructure.Cookies;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Maui;
using Microsoft.Maui.ApplicationModel;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Handlers;
using Microsoft.Maui.Platform;

namespace InStore.Host;

public sealed partial class HostWebViewHandler() : WebViewHandler(HostMapper, HostCommandMapper)
{
    /// <summary>
    /// Replaces the base Source mapping: the source loads itself into the platform view, calling
    /// LoadUrl for an address or LoadHtml for inline HTML.
    /// </summary>
    private static readonly PropertyMapper<IWebView, HostWebViewHandler> HostMapper = new(Mapper)
    {
        [nameof(IWebView.Source)] = (handler, view) => view.Source?.Load((HostBrowser)handler.PlatformView)
    };

    /// <summary>
    /// Each script is answered at once with Evaluate's JSON text, or null when it is none of the
    /// recognized shapes.
    /// </summary>
    private static readonly CommandMapper<IWebView, HostWebViewHandler> HostCommandMapper = new(CommandMapper)
    {
        [nameof(IWebView.EvaluateJavaScriptAsync)] = (handler, _, request) =>
        {
            if (request is EvaluateJavaScriptAsyncRequest evaluate)
                evaluate.TrySetResult(((HostBrowser)handler.PlatformView).Evaluate(evaluate.Script));
        }
    };

    /// <summary>
    /// Cookies are shared only when the registered ICookieManager is the CookieManager class. Any
    /// other implementation, or none, leaves the browser sending and keeping no cookies.
    /// </summary>
    protected override object CreatePlatformView() =>
        new HostBrowser(VirtualView, (MauiContext?.Services.GetService<ICookieManager>() as CookieManager));

    /// <summary>Gives each web view on a page that comes up its platform part, as the phone does.</summary>
    public static void Attach(Element page, IMauiContext context)
    {
        // Walks the visual tree depth first. A web view that already has a handler is left alone,
        // so running this on every PageAppearing does not rebuild it, and a web view's own
        // children are not visited.
        foreach (var child in ((IVisualTreeElement)page).GetVisualChildren())
        {
            if (child is WebView { Handler: null } webView) webView.ToHandler(context);
            else if (child is Element element) Attach(element, context);
        }
    }

    private sealed partial class HostBrowser(IWebView view, CookieManager? cookies) : IWebViewDelegate
    {
        /// <summary>
        /// One client serves every web view. Navigate handles redirects and cookies itself, so each
        /// hop raises Navigating and cookies come from, and go to, the app's container.
        /// </summary>
        private static readonly HttpClient Http = new(new HttpClientHandler { AllowAutoRedirect = false, UseCookies = false });
        private Uri? _address;
        private string _html = "";
        /// <summary>
        /// Values that scripts typed into fields, keyed by element id. Loading a page clears them.
        /// </summary>
        private readonly Dictionary<string, string> _typed = [];

        public void LoadHtml(string? html, string? baseUrl)
        {
            _html = html ?? "";
            _address = baseUrl is null ? null : new Uri(baseUrl);
            _typed.Clear();
        }

        public void LoadUrl(string? url)
        {
            if (url != null) _ = Navigate(new HttpRequestMessage(HttpMethod.Get, url));
        }

        private async Task Navigate(HttpRequestMessage request)
        {
            while (true)
            {
                var url = request.RequestUri!.AbsoluteUri;
                // Navigating runs on the main thread and returns true when a handler cancels; then
                // no request is sent for that address.
                if (await MainThread.InvokeOnMainThreadAsync(() => view.Navigating(WebNavigationEvent.NewPage, url))) return;
                HttpResponseMessage response;
                try
                {
                    // UseCookies is off on the shared client, so the Cookie header is built here
                    // from the container for this exact address.
                    if (cookies?.Container.GetCookieHeader(request.RequestUri) is { Length: > 0 } cookie) request.Headers.Add("Cookie", cookie);
                    response = await Http.SendAsync(request);
                    if (response.Headers.TryGetValues("Set-Cookie", out var set))
                        foreach (var header in set) cookies?.Container.SetCookies(request.RequestUri, header);
                }
                catch (HttpRequestException)
                {
                    // Only network-level failures land here. They are reported as a failed
                    // navigation, and the previous page content stays.
                    await MainThread.InvokeOnMainThreadAsync(() => view.Navigated(WebNavigationEvent.NewPage, url, WebNavigationResult.Failure));
                    return;
                }
                // Any 3xx with a Location is followed as a GET, dropping the body. A POST to
                // /login answered with 302 /home next raises Navigating for /home and fetches it.
                if ((int)response.StatusCode is >= 300 and < 400 && response.Headers.Location is { } location)
                {
                    request = new HttpRequestMessage(HttpMethod.Get, new Uri(request.RequestUri, location));
                    continue;
                }
                // Every other response, error statuses included, becomes the loaded page before
                // Navigated reports success.
                LoadHtml(await response.Content.ReadAsStringAsync(), url);
                await MainThread.InvokeOnMainThreadAsync(() => view.Navigated(WebNavigationEvent.NewPage, url, WebNavigationResult.Success));
                return;
            }
        }

        /// <summary>The value of a script as the web view hands it back: JSON, or null.</summary>
        public string? Evaluate(string script)
        {
            // The script is recovered from MAUI's eval wrapper before being matched against the
            // anchored patterns below.
            script = Unwrap(script).Trim();
            string? Json(object value) => JsonSerializer.Serialize(value, new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping });

            // Group 3 holds the classes. With list items "Bad password" and "Try again" the result
            // is the JSON string "Bad password$$$Try again$$$"; with no matching div it is an
            // empty string.
            if (ErrorTexts().Match(script) is { Success: true } texts)
                return Json(string.Concat(Items(texts.Groups[3].Value).Select(li => li + "$$$")));
            if (ItemCount().Match(script) is { Success: true } items)
                return Json(Items(items.Groups[1].Value).Count);
            if (ClassCount().Match(script) is { Success: true } count)
                return Json(Blocks(count.Groups[1].Value).Count);
            // Group 2 is the quoted literal, parsed as JSON, so escapes become real characters.
            // The text is kept under the element id for Submit and echoed back as the assignment's
            // value.
            if (SetValue().Match(script) is { Success: true } set)
            {
                _typed[set.Groups[1].Value] = JsonSerializer.Deserialize<string>(set.Groups[2].Value)!;
                return Json(_typed[set.Groups[1].Value]);
            }
            // Group 1 is the clicked button's name; the id before it is ignored. The post runs
            // without being awaited, and the script yields null.
            if (Click().Match(script) is { Success: true } click)
                _ = Submit(click.Groups[1].Value);
            return null;
        }

        private string Form => FormTag().Match(_html).Value;

        /// <summary>
        /// A div counts when its class attribute holds each space-separated class. The lazy match
        /// ends at the first closing div, so a div holding another div is cut at the inner one's
        /// end.
        /// </summary>
        private List<string> Blocks(string classes) =>
            Block().Matches(Form).Where(m => classes.Split(' ').All(c => Attribute(m.Groups[1].Value, "class")?.Split(' ').Contains(c) == true))
                .Select(m => m.Groups[2].Value).ToList();

        private List<string> Items(string classes) =>
            Blocks(classes).FirstOrDefault() is { } block ? ListItem().Matches(block).Select(m => m.Groups[1].Value).ToList() : [];

        /// <summary>Clicking the form's button posts its named fields and the button's own to the form's action.</summary>
        private Task Submit(string button)
        {
            var fields = new List<KeyValuePair<string, string>>();
            foreach (Match field in Field().Matches(Form))
            {
                var attributes = field.Groups[2].Value;
                if (Attribute(attributes, "name") is not { } name) continue;
                // Only the button that was clicked is sent among the buttons, matched by its name.
                if (field.Groups[1].Value == "button" && name != button) continue;
                var id = Attribute(attributes, "id");
                // A value typed by script wins when the field has an id; otherwise the value
                // attribute is used, else an empty string. An input name="u" id="user" typed "ann"
                // posts u=ann.
                fields.Add(new(name, id != null && _typed.TryGetValue(id, out var typed) ? typed : Attribute(attributes, "value") ?? ""));
            }
            var action = Attribute(FormTag().Match(_html).Groups[1].Value, "action");
            return Navigate(new HttpRequestMessage(HttpMethod.Post, action is null ? _address : new Uri(_address!, action))
            {
                Content = new FormUrlEncodedContent(fields)
            });
        }

        /// <summary>
        /// Reads only double-quoted attributes, case-insensitively, and HTML-decodes them, so
        /// value="a&amp;amp;b" gives "a&amp;b". The \b also lets "data-id" answer for "id", and the
        /// first match in the tag wins.
        /// </summary>
        private static string? Attribute(string attributes, string name) =>
            Regex.Match(attributes, $@"\b{name}=""([^""]*)""", RegexOptions.IgnoreCase) is { Success: true } m ? WebUtility.HtmlDecode(m.Groups[1].Value) : null;

        /// <summary>The script before MAUI wrapped it for eval on this platform.</summary>
        private static string Unwrap(string script)
        {
            var wrapped = Wrapped().Match(script);
            if (!wrapped.Success) return script;
            var text = new StringBuilder();
            var escaped = wrapped.Groups[1].Value;
            for (var i = 0; i < escaped.Length; i++)
            {
                if (escaped[i] != '\\' || i + 1 == escaped.Length) { text.Append(escaped[i]); continue; }
                var next = escaped[++i];
                if (next == 'u' && i + 4 < escaped.Length)
                {
                    text.Append((char)Convert.ToInt32(escaped.Substring(i + 1, 4), 16));
                    i += 4;
                }
                else text.Append(next switch { 'n' => '\n', 'r' => '\r', _ => next });
            }
            return text.ToString();
        }

        /// <summary>
        /// The JSON.stringify call and its closing parenthesis are both optional, covering wrapped
        /// scripts with and without it.
        /// </summary>
        [GeneratedRegex(@"^try\{(?:JSON\.stringify\()?eval\('(.*)'\)\)?\}catch\(e\)\{'null'\};$", RegexOptions.Singleline)]
        private static partial Regex Wrapped();

        [GeneratedRegex(@"^document\.getElementById\('\w+'\)\.form\.getElementsByClassName\('([^']+)'\)\.length$")]
        private static partial Regex ClassCount();

        [GeneratedRegex(@"^document\.getElementById\('\w+'\)\.form\.getElementsByClassName\('([^']+)'\)\[0\]\.getElementsByTagName\('li'\)\.length$")]
        private static partial Regex ItemCount();

        /// <summary>
        /// The backreferences \1 and \2 require the same accumulator and loop variable names
        /// throughout, whatever names the script uses.
        /// </summary>
        [GeneratedRegex(@"^var (\w+) = '';\s*for \(let (\w+) of document\.forms\[0\]\.getElementsByClassName\('([^']+)'\)\[0\]\.getElementsByTagName\('li'\)\)\s*\{\s*\1 \+= \2\.innerHTML;\s*\1 \+= '\$\$\$';\s*\}\s*\1$")]
        private static partial Regex ErrorTexts();

        /// <summary>
        /// Only a double-quoted literal with backslash escapes is accepted; a single-quoted value
        /// yields null.
        /// </summary>
        [GeneratedRegex(@"^document\.getElementById\('(\w+)'\)\.value = (""(?:[^""\\]|\\.)*"");$")]
        private static partial Regex SetValue();

        [GeneratedRegex(@"^document\.getElementById\('\w+'\)\.form\.children\.(\w+)\.click\(\);$")]
        private static partial Regex Click();

        [GeneratedRegex(@"<form\b([^>]*)>.*?</form>", RegexOptions.Singleline | RegexOptions.IgnoreCase)]
        private static partial Regex FormTag();

        [GeneratedRegex(@"<div\b([^>]*)>(.*?)</div>", RegexOptions.Singleline | RegexOptions.IgnoreCase)]
        private static partial Regex Block();

        [GeneratedRegex(@"<li\b[^>]*>(.*?)</li>", RegexOptions.Singleline | RegexOptions.IgnoreCase)]
        private static partial Regex ListItem();

        [GeneratedRegex(@"<(input|button)\b([^>]*)>", RegexOptions.IgnoreCase)]
        private static partial Regex Field();
    }
}
