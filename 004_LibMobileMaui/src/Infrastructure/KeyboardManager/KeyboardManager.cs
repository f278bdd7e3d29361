namespace LibMobileMaui.Infrastructure.KeyboardManager;

/// <summary>
/// Controls the soft keyboard of a text input.
/// </summary>
public static class KeyboardManager
{
    /// <summary>
    /// Hides the keyboard the input has open; nothing happens when it has none.
    /// </summary>
    public static void HideKeyboard(ITextInput textInput)
    {
        if (textInput.IsSoftInputShowing())
            textInput.HideSoftInputAsync(CancellationToken.None);
    }
}
