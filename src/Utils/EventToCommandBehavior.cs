/*
 * Bridges a named event of a visual element to an ICommand. On attach, it finds the event by
 * reflection and subscribes a delegate built from OnEvent. On detach, it removes that same
 * delegate. Each raise wraps the sender and arguments into one object for the command.
 */
using System.Reflection;
using System.Windows.Input;

namespace PrideTro.Utils
{
    /// <summary>
    /// Runs Command when the attached element raises the event named by EventName, passing
    /// the sender and arguments as an ElementEventObject.
    /// </summary>
    class EventToCommandBehavior : BehaviorBase<VisualElement>
    {
        public static readonly BindableProperty EventNameProperty =
            BindableProperty.Create(nameof(EventName), typeof(string), typeof(EventToCommandBehavior));

        public static readonly BindableProperty CommandProperty =
            BindableProperty.Create(nameof(Command), typeof(ICommand), typeof(EventToCommandBehavior));

        private EventInfo eventInfo;
        private Delegate handler;

        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        public ICommand Command
        {
            get => (ICommand)GetValue(CommandProperty);
            set => SetValue(CommandProperty, value);
        }

        protected override void OnAttachedTo(VisualElement bindable)
        {
            base.OnAttachedTo(bindable);
            // EventName must be set before the behavior is attached; a name that the element's
            // runtime type does not expose throws here.
            eventInfo = bindable.GetType().GetRuntimeEvent(EventName)
                ?? throw new ArgumentException($"EventToCommandBehavior: no event '{EventName}'");
            var method = typeof(EventToCommandBehavior).GetTypeInfo().GetDeclaredMethod(nameof(OnEvent));
            // OnEvent takes (object, object), so it can be bound to the event's own handler type
            // when that type's arguments are reference types. The delegate is kept because removal
            // needs the identical instance.
            handler = method.CreateDelegate(eventInfo.EventHandlerType, this);
            eventInfo.AddEventHandler(bindable, handler);
        }

        protected override void OnDetachingFrom(VisualElement bindable)
        {
            // eventInfo stays null if attaching threw, and then there is nothing to remove.
            eventInfo?.RemoveEventHandler(bindable, handler);
            handler = null;
            base.OnDetachingFrom(bindable);
        }

        private void OnEvent(object sender, object eventArgs)
        {
            var parameter = new ElementEventObject { Sender = sender, EventArgs = eventArgs };
            // Command is read on each raise, so a binding changed after attach takes effect.
            // CanExecute receives the same wrapper that Execute gets.
            if (Command != null && Command.CanExecute(parameter))
            {
                Command.Execute(parameter);
            }
        }
    }
}
