/*
 * Switches the scanner control's camera on while the page is on screen and off again once the page
 * leaves it.
 */
using BarcodeScanning;
using InStoreApp.Services.Language;

namespace InStoreApp.Pages.Scanner;

public partial class ScannerPage : ContentPage
{
    public ScannerPage()
    {
        InitializeComponent();
    }

    protected override void OnAppearing()
    {
        scanner.CameraEnabled = true;
    }

    protected override void OnDisappearing()
    {
        scanner.CameraEnabled = false;
    }
}
