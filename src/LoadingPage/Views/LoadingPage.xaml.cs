/*
 * Code-behind for the loading page; the constructor only builds the XAML-defined UI.
 */
using PrideTro.LoadingPage.ViewModels;
using Microsoft.Maui.Controls.Xaml;
namespace PrideTro.LoadingPage.Views;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class LoadingPage
{
    public LoadingPage()
    {
        InitializeComponent();
    }
}
