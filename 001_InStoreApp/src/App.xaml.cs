/*
 * Application object whose constructor only loads the markup-defined half of this partial class.
 */
using InStoreApp.Views;
using LibMobileMaui;

namespace InStoreApp;

public partial class App : Application
{
    public App()
    {
        InitializeComponent();
    }
}
