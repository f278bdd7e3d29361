// Stand-in for the shell's user-profile contracts (not served here): only the members the
// authorization client reads.
namespace ChainWeb.Shell.Contracts.Users;

public class UserProfile
{
    public UserPermissions UserPermissions { get; set; } = new();
    public string Language { get; set; } = string.Empty;
    public string Region { get; set; } = string.Empty;
}

public class UserPermissions
{
    public StoreAccess StoreAccess { get; set; } = new();
    public List<ScopedPermission> ScopedPermissions { get; set; } = [];
    public List<string> Permissions { get; set; } = [];
}

public class ScopedPermission
{
    public string Permission { get; set; } = string.Empty;
    public StoreAccess StoreAccess { get; set; } = new();
}

public class StoreAccess
{
    public StoreAccessLevel Level { get; set; }
    public List<StoreReference>? Stores { get; set; }
}

public class StoreReference
{
    public int StoreNo { get; set; }
}

public enum StoreAccessLevel
{
    All,
    Selected
}
