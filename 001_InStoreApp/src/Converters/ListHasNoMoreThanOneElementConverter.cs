using System.Collections;
using System.Globalization;

namespace InStoreApp.Converters;

/// <summary>
/// A value converter that returns true or false depending on whether the number of elements in a list is smaller or equal to 1
/// </summary>
public class ListHasNoMoreThanOneElementConverter : IValueConverter
{
	/// <summary>
	/// A function that returns true or false depending on whether the number of elements in a list is smaller or equal to 1
	/// </summary>
	/// <param name="value">Expects a object for it to convert</param>
	/// <param name="targetType">Not in use</param>
	/// <param name="parameter">Not in use</param>
	/// <param name="culture">Not in use</param>
	/// <returns>Bool value</returns>
	public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
	{
		// An empty list also counts as true; a value that is not an IList, including null, gives
		// false.
		if (value is IList list)
		{
			// Zero or one element returns true.
			return list.Count <= 1;
		}
		else
		{
			return false;
		}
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
