// Stand-in for MAUI's MessagingCenter, which MAUI 10 no longer makes public: only the forms that
// the app calls. A message reaches the subscribers whose message name and sender (and argument)
// types match the ones it is sent with.
namespace PrideTro
{
    public static class MessagingCenter
    {
        private record Subscription(WeakReference Subscriber, string Message, Type Sender, Type Args, Action<object, object> Callback);

        private static readonly List<Subscription> subscriptions = new();

        public static void Subscribe<TSender, TArgs>(object subscriber, string message, Action<TSender, TArgs> callback) where TSender : class
            => Add(subscriber, message, typeof(TSender), typeof(TArgs), (s, a) => callback((TSender)s, (TArgs)a));

        public static void Subscribe<TSender>(object subscriber, string message, Action<TSender> callback) where TSender : class
            => Add(subscriber, message, typeof(TSender), null, (s, a) => callback((TSender)s));

        public static void Send<TSender, TArgs>(TSender sender, string message, TArgs args) where TSender : class
            => Deliver(sender, message, typeof(TSender), typeof(TArgs), args);

        public static void Send<TSender>(TSender sender, string message) where TSender : class
            => Deliver(sender, message, typeof(TSender), null, null);

        private static void Add(object subscriber, string message, Type sender, Type args, Action<object, object> callback)
        {
            lock (subscriptions)
            {
                subscriptions.Add(new Subscription(new WeakReference(subscriber), message, sender, args, callback));
            }
        }

        private static void Deliver(object sender, string message, Type senderType, Type argsType, object args)
        {
            List<Subscription> matches;
            lock (subscriptions)
            {
                subscriptions.RemoveAll(s => !s.Subscriber.IsAlive);
                // Unlike MAUI's MessagingCenter, which matches subscriptions on the exact sender
                // type, this stub also delivers to subscribers registered for a base class or
                // interface of the sender's type.
                matches = subscriptions.Where(s => s.Message == message && s.Sender.IsAssignableFrom(senderType) && s.Args == argsType).ToList();
            }
            foreach (var match in matches)
            {
                match.Callback(sender, args);
            }
        }
    }
}
