/*
 * Declares a transfer to another store: open it for a destination store number, add or remove
 * scanned items, then complete or delete it.
 */
using System.Threading.Tasks;

namespace InStoreApp.Services.InternalTransfer;

public interface IInternalTransferService
{
    Task<bool> NewInternalTransfer(int destinationStoreNumber);

    Task<bool> AddItemToInternalTransfer(string scanCode, decimal quantityDiff = 1);

    Task<bool> DeleteItemFromInternalTransfer(string scanCode);

    Task<bool> CompleteInternalTransfer();

    Task<bool> DeleteInternalTransfer();
}
