namespace PrideTro.ToolOffset
{
    class ToolOffsetViewModel : ViewModelBase
    {
    }
}
