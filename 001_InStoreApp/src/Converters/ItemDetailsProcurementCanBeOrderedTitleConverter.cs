/*
 * Picks one of three localized labels for a ProcurementCanBeOrdered value. All three keys are
 * built on the CanBeOrdered field name.
 */
using System.Globalization;
using InStoreApp.Models.ItemDetails;
using InStoreApp.Services.Language;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class ItemDetailsProcurementCanBeOrderedTitleConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		if (value is not ProcurementCanBeOrdered model) return null;

		// CanBeOrdered is checked first, so it wins even when ordering is also marked blocked. A
		// null lookup becomes an empty string.
		if (model.CanBeOrdered) return LanguageService.Instance[$"ItemDetailsField_{nameof(ItemDetailsField.CanBeOrdered)}"] ?? string.Empty;

		if (model.IsOrderingBlocked) return LanguageService.Instance[$"ItemDetailsField_{nameof(ItemDetailsField.CanBeOrdered)}_OrderingBlocked"] ?? string.Empty;

		// A value that is neither orderable nor blocked uses the _OrderingNotBlocked key.
		return LanguageService.Instance[$"ItemDetailsField_{nameof(ItemDetailsField.CanBeOrdered)}_OrderingNotBlocked"] ?? string.Empty;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for ItemDetailsProcurementCanBeOrderedTitleConverter.");
}
