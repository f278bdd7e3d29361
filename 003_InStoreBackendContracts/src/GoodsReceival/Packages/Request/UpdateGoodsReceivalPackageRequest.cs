namespace InStoreBackend.Contracts.GoodsReceival.Packages.Request;

/// <summary>
/// True pauses the package receival cart, false resumes it.
/// </summary>
public record UpdateGoodsReceivalPackageRequest(bool IsPaused);
