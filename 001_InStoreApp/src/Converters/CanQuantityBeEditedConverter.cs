/*
 * Decides from the item transaction page model whether the quantity field can be edited. Editing
 * is blocked whenever a reason code is needed. When quantities are split per shelf, editing is
 * allowed only while the selected count list or count group line has at most one shelf location.
 */
using System.Globalization;
using InStoreApp.Models.Stocktaking.CountList;
using InStoreApp.Models.Stocktaking.CountGroup;
using InStoreApp.Pages.Transaction.ItemTransaction.BaseItemTransaction;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

public class CanQuantityBeEditedConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		if (value is not ItemTransactionPageModel viewModel)
			return false;

		if (viewModel.IsReasonCodeNeeded)
			return false;

		// A line of any other type, or a model with no shelf split, falls through to true.
		if (viewModel.HasQtyPerShelf)
		{
			if (viewModel.SelectedCartLine is CountListCartLineModel countListCartLine)
				return countListCartLine.ShelfLocationsQty.Count <= 1;

			if (viewModel.SelectedCartLine is CountGroupCartLineModel countGroupCartLine)
				return countGroupCartLine.ShelfLocationsQty.Count <= 1;
		}

		return true;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException();
}
