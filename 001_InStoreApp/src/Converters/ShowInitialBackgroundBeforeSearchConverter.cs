using System.Collections.Generic;
using System.Globalization;

namespace InStoreApp.Converters;

/// <summary>
/// Display a view () before the result view (CollectionView) is shown after a user search 
/// </summary>
public class ShowInitialBackgroundBeforeSearchConverter : IMultiValueConverter
{
	/// <summary>
	/// Expects values[0] as the has-input flag and values[1] as the result list; fewer than two
	/// values throws.
	/// </summary>
	public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
	{
		if (values[0] is bool hasInputtedSomething 
			&& values[1] is IEnumerable<object> searchResult)
		{
			// Shows the initial view only while nothing has been typed and there are no results.
			return searchResult.Count() == 0 && !hasInputtedSomething;
		}
		return false;
	}

	public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
	{
		throw new NotSupportedException("Two-way conversion is not supported.");
	}
}
