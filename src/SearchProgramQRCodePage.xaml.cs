using BarcodeScanning;
using PrideTro.Utils;

namespace PrideTro;

public partial class SearchProgramQRCodePage : ContentPage
{
    public SearchProgramQRCodePage()
    {
        
        // Also creates the XAML-declared view model used as BindingContext.
        InitializeComponent();
        
    }

    /// <summary>
    /// Back closes the result panel first; only then does it leave the page.
    /// </summary>
    protected override bool OnBackButtonPressed() =>
        (BindingContext as SearchProgramQRCodeViewModel)?.BackButtonPress() == true || base.OnBackButtonPressed();
}
