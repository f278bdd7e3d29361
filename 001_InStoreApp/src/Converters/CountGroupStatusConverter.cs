/*
 * Maps a CountGroupStatus to its localized label through the language service. Any other value
 * gives an empty string.
 */
using System.Globalization;
using Microsoft.Maui.Controls;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.CountGroup;

namespace InStoreApp.Converters;

public class CountGroupStatusConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		if (value is not CountGroupStatus countGroupStatus)
			return string.Empty;

		// The key is the prefix plus the enum name, so the status New looks up
		// CountGroupStatus_New.
		return LanguageService.Instance[$"CountGroupStatus_{countGroupStatus}"];
	}

	public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion is not supported.");
}
