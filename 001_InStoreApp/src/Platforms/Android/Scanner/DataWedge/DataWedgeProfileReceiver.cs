/*
 * Handles DataWedge result broadcasts. When a profiles-list reply arrives, it creates the app's
 * scanner profile if that profile is missing and reports through the callback that a scanner
 * exists. When a SET_CONFIG reply reports FAILURE, it shows the command, result and result details
 * in a long toast. CreateProfile builds nested Bundles for the profile, the app association, and
 * the INTENT and KEYSTROKE plugins. It sends them as SET_CONFIG tagged with the identifier
 * SET_CONFIG, which is what lets OnReceive recognise the failure reply. The profile and action
 * names come from the shared DataWedgeConstants.
 */
using Android.Content;
using Android.OS;
using Android.Widget;

namespace InStoreApp.Platforms.Android.Scanner.DataWedge;

[BroadcastReceiver(Enabled = true, Exported = true)]
public class DataWedgeProfileReceiver : BroadcastReceiver
{
    /// <summary>
    /// Null when the parameterless constructor is used, in which case the scanner-presence report
    /// is skipped.
    /// </summary>
    private readonly Action<bool> _setHasScanner;

    public DataWedgeProfileReceiver()
    {
    }

    public DataWedgeProfileReceiver(Action<bool> setHasScanner)
    {
        _setHasScanner = setHasScanner;
    }

    public override void OnReceive(Context? context, Intent? intent)
    {
        if (intent == null)
        {
            return;
        }

        var command = intent.GetStringExtra("COMMAND");
        var commandId = intent.GetStringExtra("COMMAND_IDENTIFIER");
        var result = intent.GetStringExtra("RESULT");

        if (intent.HasExtra("com.symbol.datawedge.api.RESULT_GET_PROFILES_LIST"))
        {
            var profiles = intent.GetStringArrayExtra("com.symbol.datawedge.api.RESULT_GET_PROFILES_LIST");

            // Profile names are compared ignoring case, so an existing "myprofile" matches a
            // configured "MyProfile" and no new profile is created. A null list is treated as
            // missing.
            if (profiles == null || !Array.Exists(profiles, p => string.Equals(p, DataWedgeConstants.ScannerProfileName, StringComparison.OrdinalIgnoreCase)))
                CreateProfile();

            // Reports true whenever any profile list arrives, whether or not the profile had to be
            // created.
            _setHasScanner?.Invoke(true);

            return;
        }

        if (string.Equals(command, "com.symbol.datawedge.api.SET_CONFIG", StringComparison.OrdinalIgnoreCase) &&
            string.Equals(commandId, "SET_CONFIG", StringComparison.OrdinalIgnoreCase) &&
            string.Equals(result, "FAILURE", StringComparison.OrdinalIgnoreCase))
        {
            var resultInfo = string.Empty;

            if (intent.HasExtra("RESULT_INFO"))
            {
                using var resExtras = intent.GetBundleExtra("RESULT_INFO");
                var keys = resExtras?.KeySet() ?? Enumerable.Empty<string>();

                if (resExtras != null)
                {
                    // Concatenates one "key: value" line per entry. For example, keys A and B give
                    // "A: x\nB: y\n".
                    resultInfo = keys.Aggregate(resultInfo, (current, key) => $"{current}{key}: {resExtras.GetString(key)}\n");
                }
            }

            var result2 = $"Command: {command}\nResult: {result}\nResult Info: {resultInfo}\nCID:{commandId}";
            Toast.MakeText(context, result2, ToastLength.Long)?.Show();
        }
    }

    private void CreateProfile()
    {
        // These using declarations dispose the Bundles only when the method returns, which is
        // after the intent has been sent.
        using var profileConfig = new Bundle();
        profileConfig.PutString("PROFILE_NAME", DataWedgeConstants.ScannerProfileName);
        profileConfig.PutString("PROFILE_ENABLED", "true");
        profileConfig.PutString("CONFIG_MODE", "CREATE_IF_NOT_EXIST");
        profileConfig.PutString("RESET_CONFIG", "true");

        using var appConfig = new Bundle();
        appConfig.PutString("PACKAGE_NAME", Platform.AppContext.PackageName);
        appConfig.PutStringArray("ACTIVITY_LIST", new[] { "*" });
        profileConfig.PutParcelableArray("APP_LIST", new IParcelable[] { appConfig });

        using var intentPlugin = new Bundle();
        intentPlugin.PutString("PLUGIN_NAME", "INTENT");
        intentPlugin.PutString("RESET_CONFIG", "true");
        using (var intentPluginParams = new Bundle())
        {
            intentPluginParams.PutString("intent_output_enabled", "true");
            intentPluginParams.PutString("intent_action", DataWedgeConstants.ScannerActionName);
            intentPluginParams.PutString("intent_delivery", "2");
            intentPlugin.PutBundle("PARAM_LIST", intentPluginParams);
            profileConfig.PutBundle("PLUGIN_CONFIG", intentPlugin);
        }

        using var keyStrokePlugin = new Bundle();
        keyStrokePlugin.PutString("PLUGIN_NAME", "KEYSTROKE");
        keyStrokePlugin.PutString("RESET_CONFIG", "true");
        using (var intentPluginParams = new Bundle())
        {
            // Turning off keystroke output leaves the INTENT plugin as the only configured output
            // path for scans.
            intentPluginParams.PutString("keystroke_output_enabled", "false");
            keyStrokePlugin.PutBundle("PARAM_LIST", intentPluginParams);
        }

        var bundleConfigList = new List<IParcelable>
        {
            intentPlugin,
            keyStrokePlugin
        };

        // Bundle keys are unique, so this list replaces the single intent-plugin bundle stored
        // under PLUGIN_CONFIG earlier.
        profileConfig.PutParcelableArrayList("PLUGIN_CONFIG", bundleConfigList);
        ScannerUtilities.SendScannerIntentWithExtra("com.symbol.datawedge.api.ACTION", "com.symbol.datawedge.api.SET_CONFIG",
            profileConfig, waitForCompleteBroadcast: true, uniqueIdentifier: "SET_CONFIG");
    }

}
