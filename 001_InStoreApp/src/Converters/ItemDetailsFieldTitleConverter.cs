/*
 * Hands the bound ItemDetailsField to its GetLocalizedTitle method and returns that title. Any
 * other value gives null.
 */
using System.Globalization;
using InStoreApp.Models.ItemDetails;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class ItemDetailsFieldTitleConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		if (value is ItemDetailsField model) 
		{
			return model.GetLocalizedTitle();
        }
		
		// Default return null values.
		return null;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for ItemDetailsFieldTitleConverter.");
}
