/*
 * Helpers that broadcast scanner command intents through the application context, plus a
 * receiver-registration extension that supplies the export flag newer Android versions require.
 */
using Android.Content;
using Android.OS;
using Microsoft.Maui.ApplicationModel;

namespace InStoreApp.Platforms.Android.Scanner;

public static class ScannerUtilities
{
    public static void SendScannerIntentWithExtra(string action, string extraKey, string extraValue = "")
    {
        using var i = new Intent();
        i.SetAction(action);
        i.PutExtra(extraKey, extraValue);

        Platform.AppContext.SendBroadcast(i);
    }

    /// <summary>
    /// Puts the whole bundle under one extra key. SEND_RESULT and COMMAND_IDENTIFIER are added only
    /// when receiveResult is set, so a reply can be tied to this command.
    /// </summary>
    public static void SendScannerIntentWithExtra(string action, string extraKey, Bundle extras, bool receiveResult = false, string commandIdentifier = "")
    {
        using var i = new Intent();

        i.SetAction(action);
        i.PutExtra(extraKey, extras);

        if (receiveResult)
        {
            i.PutExtra("SEND_RESULT", "true");
            i.PutExtra("COMMAND_IDENTIFIER", commandIdentifier);
        }

        Platform.AppContext.SendBroadcast(i);
    }

    /// <summary>
    /// On API 34 and above, the exported choice becomes a ReceiverFlags argument. Older versions
    /// ignore it and use the two-argument overload.
    /// </summary>
    public static Intent RegisterBroadcastReceiver(
        this Context context,
        BroadcastReceiver receiver,
        IntentFilter filter,
        bool exported)
    {
        if (OperatingSystem.IsAndroidVersionAtLeast(34))
        {
            // Android 14+
            var flag = exported
                ? ReceiverFlags.Exported
                : ReceiverFlags.NotExported;

            return context.RegisterReceiver(receiver, filter, flag);
        }

        // Fallback < Android 14
        return context.RegisterReceiver(receiver, filter);
    }
}
