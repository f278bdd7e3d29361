/*
 * Describes what went wrong in an API call. InStoreApiErrorData carries a domain error code, and
 * optionally the HTTP status and message of a failed downstream call, plus free-form key/value
 * details. InStoreApiErrorCode numbers domain errors from 10 upward, with 0 as the generic
 * fallback. Codes from 100 upward name specific client or profile failures.
 */
using System;
using System.Collections.Generic;
using System.Net;

namespace InStoreBackend.Contracts.Api
{
    public class InStoreApiErrorData
    {
        public InStoreApiErrorCode Code { get; set; }

        public HttpStatusCode? HttpStatusCode { get; set; }

        public string? HttpErrorMessage { get; set; }

        /// <summary>
        /// Keys match regardless of case, so "Sku" and "SKU" refer to the same entry and the second
        /// write replaces the first.
        /// </summary>
        public Dictionary<string, string> AdditionalData { get; set; } = new(StringComparer.InvariantCultureIgnoreCase);
    }

    public enum InStoreApiErrorCode
    {
        /// <summary>
        /// Zero is the enum default, so an error whose Code is never set reports as GenericError.
        /// </summary>
        GenericError = 0,
        UserNotFound = 10,
        ConfigOptionNotFound = 11,
        StoreNotFound = 12,
        ItemNotFound = 13,
        CartNotFound = 14,
        ItemNotInCart = 15,
        StockNotFound = 16,
        DuplicatedCart = 17,
        ExternalResourceNotFound = 18,
        CartSubmitted = 19,
        TooManyItems = 20,
        CartInProgress = 21,
        WrongOwner = 22,
        LineNotRemovable = 23,
        LinesNotConfirmed = 24,
        InvalidQuantity = 25,
        SupplierNotFound = 26,
        PriceNotFound = 27,
        InvalidPrice = 28,
        WrongTransactionType = 29,
        NoPermissionForTransactionType = 30,
        ItemListWrongName = 31,
        ShelfLocationNotFound = 32,
        OrdersNotFound = 33,
        PackagesNotFound = 34,
        CartLineNotFound = 35,
        ReasonCodeNotFound = 36,
        StorageNotFound = 37,
        DuplicatedCartLine = 38,
        StorageClearOutFailed = 39,
        InvalidStorageCategory = 40,
        UserConfigurationTooManyQuickActions = 41,
        InvalidTransactionGroup = 42,
        DuplicateTransactionGroup = 43,
        SupplierConflict = 44,
        StockGatewayClientError = 100,
        ItemServiceClientError = 101,
        UserProfileNotFound = 102
    }
}
