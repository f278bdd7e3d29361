using System.Windows.Input;

namespace InStoreApp.Models.ItemDetails;

/// <summary>
/// Observable field value for the item details view; setters raise change notifications for
/// binding.
/// </summary>
public class ItemDetailsFieldData<T> : BaseItemDetailsFieldData
{
    private T? _data;
    private ICommand? _command;
    private Color _textColor;
    private string _fieldNameString;

    public T? Data
    {
        get => _data;
        set => SetProperty(ref _data, value);
    }

    /// <summary>
    /// No setter exists, so this always stays null here.
    /// </summary>
    public ICommand? Command => _command;

    public string FieldNameString
    {
        get => _fieldNameString;
        set => SetProperty(ref _fieldNameString, value);
    }

    public Color TextColor
    {
        get => _textColor;
        set => SetProperty(ref _textColor, value);
    }
}
