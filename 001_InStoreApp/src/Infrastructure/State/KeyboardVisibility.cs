namespace InStoreApp.Infrastructure.State;

/// <summary>
/// Whether the soft keyboard is up: set when a quantity entry gets focus and cleared by the
/// transaction page, so a scan can tell a typed quantity from a new item.
/// </summary>
public class KeyboardVisibility
{
    public bool IsKeyboardVisible { get; set; }
}
