/*
 * Wraps the one string shown by a two-line details section.
 */
namespace InStoreApp.Models.ItemDetails;

public class TwoLineSectionModel
{
    public TwoLineSectionModel(string value)
    {
        Value = value;
    }
    public string Value { get; set; }
}
