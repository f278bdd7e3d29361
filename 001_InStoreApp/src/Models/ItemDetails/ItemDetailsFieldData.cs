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

    /// <summary>
    /// FieldNameString starts as the field's enum name, which the title converter localizes.
    /// </summary>
    public ItemDetailsFieldData(ItemDetailsField fieldName, T? data, ICommand? command = null) : base(fieldName)
    {
        _data = data;
        _command = command;
        _fieldNameString = fieldName.ToString();
    }

    public T? Data
    {
        get => _data;
        set => SetProperty(ref _data, value);
    }

    /// <summary>
    /// No setter exists: the command is the one given to the constructor.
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
