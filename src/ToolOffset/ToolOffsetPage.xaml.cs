using PrideTro.Models;
using Microsoft.Maui.Controls;
using Microsoft.Maui.Controls.Xaml;
using Microsoft.Maui.Media;
using System.Net.Http;
using PrideTro.Data;

namespace PrideTro.ToolOffset
{
    [XamlCompilation(XamlCompilationOptions.Compile)]
    public partial class ToolOffsetPage : ContentPage
    {
        public ToolOffsetPage()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The row's button switches it between its length and its radius.
        /// </summary>
        private void Button_Clicked(object sender, EventArgs e)
        {
            ((sender as Button)?.BindingContext as ToolOffsetModel)?.SwitchCellType();
        }
    }
}
