/*
 * Builds the Android EditText for NoUnderlineEntry by taking the stock MAUI view and adjusting it
 * once at creation. Decimal input is limited to culture-specific characters. Text keyboards may
 * switch to a visible-password type. The underline background is cleared. Highlight color and the
 * initial cursor or selection behavior come from the virtual view, and emoji compat is turned off.
 */
using System.Globalization;
using Microsoft.Maui.Handlers;
using Android.Graphics;
using Android.Graphics.Drawables;
using Android.Text.Method;
using Android.Text;
using Android.Views;
using Android.Widget;
using AndroidX.AppCompat.Widget;
using Microsoft.Maui.Platform;

namespace LibMobileMaui.Controls;

public class NoUnderlineEntryHandler : EntryHandler
{
    protected override AppCompatEditText CreatePlatformView()
    {
        var editTextResult = base.CreatePlatformView();
        var noUnderlineEntry = (NoUnderlineEntry)VirtualView;
        // The key listener allows digits plus the current culture's separator and minus sign, for
        // example "1234567890.-" under en-US.
        if (editTextResult.InputType.HasFlag(InputTypes.NumberFlagDecimal))
        {
            editTextResult.KeyListener = DigitsKeyListener
                .GetInstance(
                    $"1234567890{CultureInfo.CurrentCulture.NumberFormat.NumberDecimalSeparator}{CultureInfo.CurrentCulture.NumberFormat.NegativeSign}");
            // This replaces the whole input type and adds the signed flag, so the minus the
            // listener accepts can be typed.
            editTextResult.InputType = InputTypes.ClassNumber | InputTypes.NumberFlagDecimal | InputTypes.NumberFlagSigned;
        }
        if (noUnderlineEntry.ForceNumericFirst)
        {
            if (noUnderlineEntry.Keyboard == Keyboard.Text || noUnderlineEntry.Keyboard == Keyboard.Default)
            {
                // Assigning this discards every earlier input-type flag, including the decimal
                // ones set above.
                editTextResult.InputType = InputTypes.TextVariationVisiblePassword;
            }
        }
        editTextResult.SetBackgroundColor(Android.Graphics.Color.Transparent);
        // Both the fill and its tint are cleared so the edit text draws no visible background.
        editTextResult.BackgroundTintList = Android.Content.Res.ColorStateList.ValueOf(Android.Graphics.Color.Transparent);

        var selectionColor = noUnderlineEntry.SelectionColor.ToPlatform();
        editTextResult.SetHighlightColor(selectionColor);
        switch (noUnderlineEntry.EntryFocusBehaviorType)
        {
            case EntryFocusBehaviorType.End:
                // The cursor is clamped to the native text length so the index stays in range:
                // "abc" puts it at 3, and null text puts it at 0.
                editTextResult.SetSelection(System.Math.Min(noUnderlineEntry.Text?.Length ?? 0, editTextResult.Length()));
                break;
            case EntryFocusBehaviorType.SelectAll:
                // Selection happens on each later focus, not now.
                editTextResult.SetSelectAllOnFocus(true);
                break;
            case EntryFocusBehaviorType.Start:
                break;
        }
        editTextResult.EmojiCompatEnabled = false;

        return editTextResult;
    }
}
