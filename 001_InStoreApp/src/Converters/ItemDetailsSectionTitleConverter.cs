/*
 * Turns an item details section into its localized title for a view binding, one way only, since
 * converting back always throws.
 */
using System.Globalization;
using InStoreApp.Models.ItemDetails;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

/// <summary>
/// Non-section values give null, so no title is shown.
/// </summary>
public class ItemDetailsSectionTitleConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		if (value is ItemDetailsSection model)
		{
			// The section supplies its own localized title, so the converter does no language
			// lookup itself.
			return model.GetLocalizedTitle();
		}
		return null;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for ItemDetailsSectionTitleConverter.");
}
