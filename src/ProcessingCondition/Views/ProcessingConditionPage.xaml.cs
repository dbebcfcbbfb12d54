/*
 * Code-behind that only builds the page from its XAML.
 */
namespace PrideTro.ProcessingCondition.Views;

public partial class ProcessingConditionPage : ContentPage
{
    public ProcessingConditionPage()
    {
        InitializeComponent();
    }
}
