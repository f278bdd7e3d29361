using System.Collections;
using System.Globalization;

namespace InStoreApp.Converters;

/// <summary>
/// A value converter that returns true when a list holds more than one element; for a list it is the
/// opposite of ListHasNoMoreThanOneElementConverter (both give false for anything else).
/// </summary>
public class ListHasMoreThanOneElementConverter : IValueConverter
{
	/// <summary>
	/// A value that is not an IList, including null, gives false.
	/// </summary>
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		return value is IList list && list.Count > 1;
	}

	/// <summary>
	/// Not in use
	/// </summary>
	/// <exception cref="NotSupportedException"></exception>
	public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException();
	}
}
