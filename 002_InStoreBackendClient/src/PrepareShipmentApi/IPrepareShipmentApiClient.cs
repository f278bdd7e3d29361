/*
 * Declares the asynchronous contract for prepare-shipment carts. These carts are edited by adding
 * and removing storage entries rather than items. A create member takes a
 * CreatePrepareShipmentCart object, and the other members act on the cart by its Guid. Every
 * member returns InStoreApiResponse wrapping a nullable PrepareShipmentCart.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.Shipment.PrepareShipment;
using InStoreBackend.Contracts.Shipment.PrepareShipment.Request;

namespace InStoreBackend.Client.PrepareShipmentApi;

public interface IPrepareShipmentApiClient
{
    Task<InStoreApiResponse<PrepareShipmentCart?>> CreatePrepareShipmentCart(CreatePrepareShipmentCart request);

    Task<InStoreApiResponse<PrepareShipmentCart?>> GetPrepareShipment(Guid cartId);

    Task<InStoreApiResponse<PrepareShipmentCart?>> SubmitPrepareShipmentCart(Guid cartId, SubmitPrepareShipment submitPrepareShipment);

    /// <summary>
    /// Cart removal here is named Remove rather than Delete, and it takes only the cart id.
    /// </summary>
    Task<InStoreApiResponse<PrepareShipmentCart?>> RemovePrepareShipmentCart(Guid cartId);

    Task<InStoreApiResponse<PrepareShipmentCart?>> AddStorageToCart(Guid cartId, AddStorageToPrepareShipment request);

    Task<InStoreApiResponse<PrepareShipmentCart?>> RemoveStorageFromCart(Guid cartId,
        RemoveStorageFromPrepareShipment request);

    Task<InStoreApiResponse<PrepareShipmentCart?>> PausePrepareShipmentCart(Guid cartId);
    
    Task<InStoreApiResponse<PrepareShipmentCart?>> ResumePrepareShipmentCart(Guid cartId);
}
