/*
 * Example entry pairing an optional display text with an optional value.
 */
namespace LibMobileMaui.Controls.BottomSheet.CollectionBottomSheet.Example;

public class BottomsheetCollectionItem
{
    public string? Text { get; set; }

    public string? Value { get; set; }
}
