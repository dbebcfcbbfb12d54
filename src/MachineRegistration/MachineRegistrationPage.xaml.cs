/*
 * XAML-defined page whose back button routes to the home page when the database holds any machine,
 * else to the loading page.
 */
using PrideTro.CustomRenderers;
using Microsoft.Maui.Controls.PlatformConfiguration;

namespace PrideTro.MachineRegistration;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class MachineRegistrationPage : ContentPage
{
    public MachineRegistrationPage()
	{
		InitializeComponent();
	}
	
    protected override void OnAppearing()
    {
        base.OnAppearing();
    }
    
    protected override bool OnBackButtonPressed()
    {
        // Waits synchronously on the asynchronous machine query; a count above zero picks home.
        if (App.Database.GetMachinesAsync().Result.Count > 0)
            Shell.Current.GoToAsync("//HomePage");
        else
            Shell.Current.GoToAsync("//LoadingPage");
        // Returning true marks the back press handled, so the default back navigation is skipped.
        return true;
    }
}
