namespace InStoreApp.Infrastructure.Settings;

/// <summary>
/// One entry of the environment picker: the shown name and the environment it stands for. A record,
/// so a newly built item for the current environment equals the one in the list.
/// </summary>
public record EnvironmentItem(string Name, AzEnvironment Value);
