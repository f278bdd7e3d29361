/*
 * Maps a GoodsReceivalStatus to a localized label. Any value that is not such a status gives an
 * empty string.
 */
using System.Globalization;
using Microsoft.Maui.Controls;
using InStoreApp.Services.Language;
using InStoreBackend.Contracts.GoodsReceival;

namespace InStoreApp.Converters;

public class GoodsReceivalStatusConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		if (value is not GoodsReceivalStatus receivalStatus)
			return string.Empty;

		// The key reuses the CountGroupStatus_ prefix with the goods receival status name, so each
		// of those names needs an entry under that prefix.
		return LanguageService.Instance[$"CountGroupStatus_{receivalStatus}"];
	}

	public object? ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion is not supported.");
}
