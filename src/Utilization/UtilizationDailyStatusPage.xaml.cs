/*
 * Code-behind page whose constructor only loads its compiled XAML layout.
 */
using PrideTro.Utils;
using Microcharts;

namespace PrideTro.Utilization
{
	[XamlCompilation(XamlCompilationOptions.Compile)]
	public partial class UtilizationDailyStatusPage : ContentPage
	{
		public UtilizationDailyStatusPage()
		{
            InitializeComponent();

		}
	}
}
