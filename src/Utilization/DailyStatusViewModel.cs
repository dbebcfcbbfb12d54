namespace PrideTro.Utilization
{
    class DailyStatusViewModel : ViewModelBase, IDataCatcher
    {
        public void Start()
        {
        }

        public void Stop()
        {
        }
    }
}
