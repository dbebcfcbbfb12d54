/*
 * Starts or stops the given object itself when it implements IDataCatcher, and otherwise does
 * nothing. Exceptions thrown by Start or Stop are caught and discarded.
 */
namespace PrideTro.Helpers
{
    internal static class ViewModelActivator
    {
        public static void Start(object visual)
        {
            try
            {
                (visual as IDataCatcher)?.Start();
            }
            catch { }
        }

        public static void Stop(object visual)
        {
            try
            {
                (visual as IDataCatcher)?.Stop();
            }
            catch { }
        }
    }
}
