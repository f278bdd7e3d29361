/*
 * Declares the asynchronous contract for internal-transfer carts. A create member takes a request,
 * and the other members read, submit, delete, edit lines, refresh prices, pause or resume a cart
 * identified by its Guid. Every member returns InStoreApiResponse wrapping a nullable
 * InternalTransferCart.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.InternalTransfer;
using InStoreBackend.Contracts.InternalTransfer.Request;

namespace InStoreBackend.Client.InternalTransferApi;

public interface IInternalTransferApiClient
{
    Task<InStoreApiResponse<InternalTransferCart?>> CreateInternalTransfer(
        CreateInternalTransferRequest request);

    Task<InStoreApiResponse<InternalTransferCart?>> GetInternalTransfer(Guid cartId);

    /// <summary>
    /// Submission takes its own request object in addition to the cart id, unlike delete, pause and
    /// resume.
    /// </summary>
    Task<InStoreApiResponse<InternalTransferCart?>> SubmitInternalTransfer(Guid cartId,
        SubmitInternalTransferRequest submitInternalTransferRequest);

    Task<InStoreApiResponse<InternalTransferCart?>> DeleteInternalTransfer(Guid cartId);

    Task<InStoreApiResponse<InternalTransferCart?>> AddItemToInternalTransfer(Guid cartId, AddItemToInternalTransferRequest request);

    Task<InStoreApiResponse<InternalTransferCart?>> UpdateInternalTransferCartLine(Guid cartId,
        UpdateInternalTransferCartLineRequest request);

    Task<InStoreApiResponse<InternalTransferCart?>> RemoveItemFromInternalTransfer(Guid cartId,
        RemoveItemFromInternalTransferRequest request);

    Task<InStoreApiResponse<InternalTransferCart?>> GetUpdatedPrices(Guid cartId);

    Task<InStoreApiResponse<InternalTransferCart?>> PauseInternalTransfer(Guid cartId);

    Task<InStoreApiResponse<InternalTransferCart?>> ResumeInternalTransfer(Guid cartId);
}
