/*
 * Declares the asynchronous contract for package-based goods receival. Package headers are listed
 * per store number, and every other member creates, reads, submits, deletes or edits a
 * GoodsReceivalPackageCart named by its Guid. Each result comes back inside InStoreApiResponse
 * with a nullable payload. Unlike the order contract, there is no lookup for a single header.
 */
using InStoreBackend.Contracts.Api;
using InStoreBackend.Contracts.GoodsReceival.Packages;
using InStoreBackend.Contracts.GoodsReceival.Packages.Request;

namespace InStoreBackend.Client.GoodsReceivalPackageApi;

public interface IGoodsReceivalPackageApiClient
{
    Task<InStoreApiResponse<IEnumerable<PackageHeader>?>> GetPackages(int storeNumber);

    Task<InStoreApiResponse<GoodsReceivalPackageCart?>> CreateGoodsReceivalPackage(
        CreateGoodsReceivalPackageRequest request);

    Task<InStoreApiResponse<GoodsReceivalPackageCart?>> GetGoodsReceivalPackage(Guid cartId);

    Task<InStoreApiResponse<GoodsReceivalPackageCart?>> SubmitGoodsReceivalPackage(Guid cartId,
        SubmitGoodsReceivalPackageRequest submitGoodsReceivalPackageRequest);

    Task<InStoreApiResponse<GoodsReceivalPackageCart?>> DeleteGoodsReceivalPackage(Guid cartId);

    Task<InStoreApiResponse<GoodsReceivalPackageCart?>> AddItemToGoodsReceivalPackage(Guid cartId,
        AddItemToGoodsReceivalPackageRequest request);

    Task<InStoreApiResponse<GoodsReceivalPackageCart?>> UpdateGoodsReeivalPackageCartLine(Guid cartId,
        UpdateGoodsReeivalPackageCartLineRequest request);

    Task<InStoreApiResponse<GoodsReceivalPackageCart?>> RemoveItemFromGoodsReceivalPackage(Guid cartId,
        RemoveItemFromGoodsReceivalPackageRequest request);

    /// <summary>
    /// Edits the cart as a whole from a request, separately from the line update above it.
    /// </summary>
    Task<InStoreApiResponse<GoodsReceivalPackageCart?>> UpdateGoodsReceivalPackageCart(Guid cartId,
        UpdateGoodsReceivalPackageRequest request);

    /// <summary>
    /// Both this member and ResetCount take only the cart id, with no request object naming lines.
    /// </summary>
    Task<InStoreApiResponse<GoodsReceivalPackageCart?>> CheckAll(Guid cartId);
    Task<InStoreApiResponse<GoodsReceivalPackageCart?>> ResetCount(Guid cartId);
}
