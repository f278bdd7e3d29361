/*
 * Gives one cart line, by Id, a new quantity plus reason and action code numbers.
 */
using System;
using InStoreBackend.Contracts.Common;

namespace InStoreBackend.Contracts.StockTransaction.Requests;

public record UpdateStockTransactionCartLineRequest(Guid CartLineId, ItemQuantity Quantity, int ReasonCode, int ActionCode);
