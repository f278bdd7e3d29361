/*
 * Stands in for the item backend by answering every IItemApiClient call with canned items built in
 * memory. Each method ignores its arguments, including the cancellation token, and wraps its data
 * in an InStoreApiResponse tagged with the shared CorrelationId. The response comes back as an
 * already completed Task via Task.FromResult, so awaiting callers continue without yielding.
 * Objects are created afresh on every call, so a caller that edits a returned item does not change
 * what the next call returns. No state is kept between calls, and calls may come in any order.
 */
using InStoreBackend.Client.ItemApi;
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Common;
using InStoreBackend.Contracts.Items;
using InStoreBackend.Contracts.Items.Model;
using InStoreBackend.Contracts.Items.Request;

namespace InStoreApp.Fakes.ApiClients
{
    public class FakeItemApiClient : IItemApiClient
    {
        /// <summary>
        /// Fixed value put on every response from this fake, so all responses share one correlation
        /// id whatever the request.
        /// </summary>
        private const string CorrelationId = "12345";
        /// <summary>
        /// Lookup by numeric id: id and storeNumber are never read, so any value, including 0 or a
        /// negative id, gets the same red size-M item with sku 1234.
        /// </summary>
        public Task<InStoreApiResponse<DetailedItem>> GetDetailedItem(long id, int storeNumber,
            CancellationToken cancellationToken = default)
        {
            var item = new Item(new ItemIdentifier() { Sku = "1234", ItemNumber = "1", Gtin = "1" })
            {
                Name = "Items name",
                Color = "Red",
                Size = "M",
                Brand = "BrandName",
                CanBeSold = true
            };
            // Wraps the base item with info and purchase details; the SubstitutionItem carries the
            // same identifier values as the item itself, so code that follows the substitution
            // lands on an item with identical Sku, ItemNumber and Gtin.
            var detailedItem = new DetailedItem(item)
            {
                ItemInfo = new ItemInfo()
                {
                    UnitOfMeasure = UnitOfMeasure.Piece,
                    Department = "DepartmentName",
                    SubstitutionItem = new Item(new ItemIdentifier() { Sku = "1234", ItemNumber = "1", Gtin = "1" })
                },
                PurchaseInfo = new PurchaseInfo()
                {
                    CanBeOrdered = true,
                    PackageCode = "CU"
                }
            };
            return Task.FromResult(new InStoreApiResponse<DetailedItem>(CorrelationId, detailedItem));
        }

        /// <summary>
        /// Lookup by scan code builds exactly the same data as the id overload; scanCode is never
        /// read, so an empty or unknown code still returns the item.
        /// </summary>
        public Task<InStoreApiResponse<DetailedItem>> GetDetailedItem(string scanCode, int storeNumber,
            CancellationToken cancellationToken = default)
        {
            var item = new Item(new ItemIdentifier() { Sku = "1234", ItemNumber = "1", Gtin = "1" })
            {
                Name = "Items name",
                Color = "Red",
                Size = "M",
                Brand = "BrandName",
                CanBeSold = true
            };
            var detailedItem = new DetailedItem(item)
            {
                ItemInfo = new ItemInfo()
                {
                    UnitOfMeasure = UnitOfMeasure.Piece,
                    Department = "DepartmentName",
                    SubstitutionItem = new Item(new ItemIdentifier() { Sku = "1234", ItemNumber = "1", Gtin = "1" })
                },
                PurchaseInfo = new PurchaseInfo()
                {
                    CanBeOrdered = true,
                    PackageCode = "CU"
                }
            };
            return Task.FromResult(new InStoreApiResponse<DetailedItem>(CorrelationId, detailedItem));
        }

        /// <summary>
        /// This and the other simple-item lookups return a SimpleItem around a freshly constructed
        /// ItemIdentifier with no values set, whatever code, store or supplier is passed.
        /// </summary>
        public Task<InStoreApiResponse<SimpleItem>> GetSimpleItem(string scanCode,
            CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new InStoreApiResponse<SimpleItem>(CorrelationId, new SimpleItem(new ItemIdentifier())));
        }

        public Task<InStoreApiResponse<SimpleItem>> GetSimpleItemForPurchaseOrderBySalesCode(string salesCode,
            int storeId, string? supplierNo = null, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new InStoreApiResponse<SimpleItem>(CorrelationId, new SimpleItem(new ItemIdentifier())));
        }

        public Task<InStoreApiResponse<SimpleItem>> GetSimpleItemForPurchaseOrder(string salesCode, int storeId,
            string? supplierNo = null, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new InStoreApiResponse<SimpleItem>(CorrelationId, new SimpleItem(new ItemIdentifier())));
        }

        public Task<InStoreApiResponse<SimpleItem>> GetItemName(long id)
        {
            return Task.FromResult(new InStoreApiResponse<SimpleItem>(CorrelationId, new SimpleItem(new ItemIdentifier())));
        }

        /// <summary>
        /// Returns the same two items for any query; top is not applied, so a caller passing top =
        /// 1 still receives both Item1 and Item2, and an empty query does not give an empty list.
        /// </summary>
        public Task<InStoreApiResponse<List<Item>>> SearchItems(string searchQuery, int top = 10,
            CancellationToken cancellationToken = default)
        {
            var items = new List<Item>
            {
                new Item(new ItemIdentifier() { Gtin="123", ItemNumber="123", Sku="123" }) { Name = "Item1" },
                new Item(new ItemIdentifier() { Gtin="456", ItemNumber="456", Sku="456" }) { Name = "Item2" }
            };
            return Task.FromResult(new InStoreApiResponse<List<Item>>(CorrelationId, items));
        }

        /// <summary>
        /// Same two items as SearchItems; storeId and supplierNo do not filter them.
        /// </summary>
        public Task<InStoreApiResponse<List<Item>>> SearchItemsForPurchaseOrder(string searchQuery, int storeId,
            string? supplierNo = null, int top = 10, CancellationToken cancellationToken = default)
        {
            var items = new List<Item>
            {
                new Item(new ItemIdentifier() { Gtin="123", ItemNumber="123", Sku="123" }) { Name = "Item1" },
                new Item(new ItemIdentifier() { Gtin="456", ItemNumber="456", Sku="456" }) { Name = "Item2" }
            };
            return Task.FromResult(new InStoreApiResponse<List<Item>>(CorrelationId, items));
        }

        public Task<InStoreApiResponse<SimpleItem>> GetSimpleItemBySalesCode(string scanCode,
            CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new InStoreApiResponse<SimpleItem>(CorrelationId, new SimpleItem(new ItemIdentifier())));
        }

        /// <summary>
        /// Answers any request with a one-element list, so callers always see exactly one model
        /// entry with an empty identifier.
        /// </summary>
        public Task<InStoreApiResponse<IEnumerable<SimpleItemModel>>> GetItemsForModel(GetAllItemsForModelRequest request, CancellationToken cancellationToken = default)
        {
            return Task.FromResult(new InStoreApiResponse<IEnumerable<SimpleItemModel>>(CorrelationId, new List<SimpleItemModel>()
            {
                new SimpleItemModel(new ItemIdentifier())
            }));
        }
    }
}
