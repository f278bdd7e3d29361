/*
 * Returns true only when the bound value is the StockAdjustment transaction type. Every other
 * type, null, or a value of another kind gives false.
 */
using System.Globalization;
using Microsoft.Maui.Controls;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreApp.Converters;

public class IsStockAdjustmentTransactionConverter : IValueConverter
{
	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		return value is TransactionType currentTransaction && currentTransaction == TransactionType.StockAdjustment;
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for IsStockAdjustmentTransactionConverter.");
}
