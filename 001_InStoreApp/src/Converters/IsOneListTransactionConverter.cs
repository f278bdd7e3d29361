/*
 * Returns true when the bound transaction type is in a fixed list of twelve types. Anything else,
 * including a value that is not a TransactionType, gives false.
 */
using System.Globalization;
using Microsoft.Maui.Controls;
using InStoreBackend.Contracts.Common.Transactions;

namespace InStoreApp.Converters;

public class IsOneListTransactionConverter : IValueConverter
{
	/// <summary>
	/// CountGroup is not in this list. The list is a public mutable property, so code holding this
	/// converter instance can add or remove types, and that changes the result for every binding
	/// using the instance.
	/// </summary>
	public List<TransactionType> OneListTransactionType { get; } = [
		TransactionType.CountList,
		TransactionType.GoodsReceivalManual,
		TransactionType.Breakage,
		TransactionType.InternalUse,
		TransactionType.InternalTransfer,
		TransactionType.Complaint,
		TransactionType.StockAdjustment,
		TransactionType.ItemList,
		TransactionType.GoodsReceivalOrder,
		TransactionType.GoodsReceivalPackage,
		TransactionType.PrepareShipment,
		TransactionType.PurchaseOrder,
	];

	public object? Convert(object? value, Type? targetType, object? parameter, CultureInfo? culture)
	{
		if (value is not TransactionType currentTransactionType)
			return false;

		return OneListTransactionType.Contains(currentTransactionType);
	}

	public object ConvertBack(object? value, Type? targetType, object? parameter, CultureInfo culture)
		=> throw new NotSupportedException("Two-way conversion not supported for IsOneListTransactionConverter.");
}
