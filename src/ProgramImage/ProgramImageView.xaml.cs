/*
 * Code-behind for a page whose XAML markup is compiled at build time.
 */
using PrideTro.ProgramImage.ViewModels;
using System.Runtime.CompilerServices;

namespace PrideTro.ProgramImage;

[XamlCompilation(XamlCompilationOptions.Compile)]
public partial class ProgramImageView : ContentPage
{
	public ProgramImageView()
	{
		// Builds the controls declared in the XAML.
		InitializeComponent();
	}
}
