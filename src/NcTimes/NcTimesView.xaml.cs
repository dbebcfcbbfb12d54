/*
 * Code-behind for a XAML content page; the constructor only loads the compiled markup.
 */
using PrideTro.NcTimes;

namespace PrideTro.NcTimes
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class NcTimesView : ContentPage
    {
        public NcTimesView()
        {
            InitializeComponent();

        }


    }
}
