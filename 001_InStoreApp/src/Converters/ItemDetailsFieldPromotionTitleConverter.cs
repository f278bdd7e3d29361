using System.Globalization;
using InStoreApp.Services.Language;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class ItemDetailsFieldPromotionTitleConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		// Convert BusinessLogicRulePromotion.PromotionTitle to displayable values in different languages.
		// The PromotionTitle comes in two versions: "ShortQuantityLimitation" and "ShortQuantityLimitation (Discount)".
		// We want to "ShortQuantityLimitation" to be localized, but "(discount)" to be just passed on verbatim.
		if (value is string model)
		{
			// Only the first opening parenthesis splits, so "ShortQuantityLimitation (Discount)"
			// gives the key "ItemDetailsField_ShortQuantityLimitation" and keeps "(Discount)".
			var stringSplitIndex = model.IndexOf('(', System.StringComparison.Ordinal);
			var localizationString = model;
			var actualVariableString = "";
			if (stringSplitIndex >= 0)
			{
				localizationString = model.Substring(0, stringSplitIndex).Trim();
				actualVariableString = model.Substring(stringSplitIndex).Trim();
			}

			// The suffix is appended with no space, so the result reads like "Limit(Discount)".
			return $"{LanguageService.Instance[$"ItemDetailsField_{localizationString}"] ?? string.Empty}{actualVariableString}";
		}

		return string.Empty;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for ItemDetailsFieldTitleConverter.");
}
