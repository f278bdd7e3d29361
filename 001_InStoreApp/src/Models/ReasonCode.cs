/*
 * Holds a reason code as a numeric id and a display name, and builds one from the backend
 * contract's code and name.
 */
namespace InStoreApp.Models;

public class ReasonCode
{
    public ReasonCode(int id, string name)
    {
        Id = id;
        Name = name;
    }
    public int Id { get; set; }
    public string Name { get; set; }

    public static ReasonCode FromBackendCart(InStoreBackend.Contracts.ReasonCodes.ReasonCode reasonCode) =>
        new(reasonCode.Code, reasonCode.Name);
}
