namespace InStoreBackend.Contracts.GoodsReceival.Packages.Request;

/// <summary>
/// Starts receiving one package, given by the Id of its PackageHeader, in one store.
/// </summary>
public record CreateGoodsReceivalPackageRequest(int StoreNumber, int PackageNumber);
