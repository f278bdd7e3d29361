/*
 * Holds the single string a value-only details section shows.
 */
namespace InStoreApp.Models.ItemDetails;

public class OnlyValueSectionModel
{
    public OnlyValueSectionModel(string value)
    {
        Value = value;
    }
    public string Value { get; set; }
}
