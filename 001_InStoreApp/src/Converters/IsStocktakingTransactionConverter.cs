using System.Globalization;
using InStoreBackend.Contracts.Common.Transactions;
using Microsoft.Maui.Controls;

namespace InStoreApp.Converters;

/// <summary>
/// True only for the count list, not the wider stocktaking group used elsewhere.
/// </summary>
public class IsStocktakingTransactionConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		return value is TransactionType currentTransaction && TransactionType.CountList == currentTransaction;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for IsStocktakingTransactionConverter.");
}
