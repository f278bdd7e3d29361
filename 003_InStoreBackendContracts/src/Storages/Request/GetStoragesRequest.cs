using System.Collections.Generic;

namespace InStoreBackend.Contracts.Storages.Request;

/// <summary>
/// Lists the storages of the given categories.
/// </summary>
public record GetStoragesRequest(List<StorageCategory> StorageCategories);
