namespace PrideTro.ProgramImage.ViewModels;

internal class ProgramImageViewModel : ViewModelBase
{
}
