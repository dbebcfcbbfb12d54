namespace PrideTro.Utilization
{
    class SubUtilizationViewModel : ViewModelBase, IDataCatcher
    {
        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
