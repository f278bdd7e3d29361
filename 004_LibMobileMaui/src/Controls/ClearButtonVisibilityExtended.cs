namespace LibMobileMaui.Controls;

/// <summary>
/// When CustomSearchBar shows its clear button.
/// </summary>
public enum ClearButtonVisibilityExtended
{
    Never,
    NotEmpty,
    WhileEditing
}
