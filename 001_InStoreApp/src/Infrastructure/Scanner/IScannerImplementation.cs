/*
 * Adds lifecycle hooks for init, pause, resume and destroy to the scanner service contract.
 */
namespace InStoreApp.Infrastructure.Scanner;

public interface IScannerImplementation : IScannerService
{
    void Init();

    void OnDestroy();

    void OnPause();

    void OnResume();
}
