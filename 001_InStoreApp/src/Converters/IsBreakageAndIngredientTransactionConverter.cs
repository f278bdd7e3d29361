/*
 * Returns true only when the reason action code bottom sheet is for a breakage transaction and its
 * item has a base ingredient quantity that is neither null nor zero.
 */
using System.Globalization;
using InStoreApp.Bottomsheets.ReasonActionCode;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

class IsBreakageAndIngredientTransactionConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		// The checks run left to right and stop at the first false, so the item's ingredient
		// quantity is read only for breakage transactions.
		return value is ReasonActionCodeBottomsheetModel actionCodeBottomsheetModel &&
			actionCodeBottomsheetModel.CurrentTransaction == TransactionType.Breakage
			&& actionCodeBottomsheetModel?.Item.BaseIngredientQuantity != null
			&& actionCodeBottomsheetModel?.Item.BaseIngredientQuantity != 0;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for IsBreakageAndIngredientTransactionConverter.");
}
