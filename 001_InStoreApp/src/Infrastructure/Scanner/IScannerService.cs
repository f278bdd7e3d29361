/*
 * Lets callers enable or disable scanning, check for a scanner, and receive scanned items through
 * an event.
 */
namespace InStoreApp.Infrastructure.Scanner;

public interface IScannerService
{
    void Enable();

    void Disable();

    bool HasScanner { get; }

    event EventHandler<ItemScanned> OnItemScanned;
}
