using System.Collections;
using System.Globalization;

namespace LibMobileMaui.Converters;

/// <summary>
/// Takes an item and the collection it is shown from, and is true unless the item is the last one,
/// so a separator is drawn between items but not after the last.
/// </summary>
public class CollectionSeparatorVisibilityConverter : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        if (values is not [var item, IEnumerable collection])
            return false;

        object? last = null;
        foreach (var element in collection)
            last = element;

        return last is not null && !Equals(last, item);
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture) =>
        throw new NotSupportedException();
}
