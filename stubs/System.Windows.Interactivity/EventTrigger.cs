// Stand-in for System.Windows.Interactivity (not served here): only the members this project calls.
// Written for this project from what its callers need; not the library's own source.
using System.Linq;
using LinqExpression = System.Linq.Expressions.Expression;
using ParameterExpression = System.Linq.Expressions.ParameterExpression;
using System.Reflection;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Runs its actions whenever the event named <see cref="EventName"/> is raised on
    /// <see cref="SourceObject"/>, or on the element the trigger is attached to when no source is
    /// set (a bound SourceObject that is still null listens to nothing). The event may be any
    /// public CLR event (the project listens to Prism's InteractionRequest "Raised") or a routed
    /// event of a UIElement or ContentElement. Each
    /// action gets the event's arguments (the handler's last parameter) as its parameter.
    /// </summary>
    public class EventTrigger : TriggerBase
    {
        public static readonly DependencyProperty EventNameProperty = DependencyProperty.Register(
            nameof(EventName), typeof(string), typeof(EventTrigger),
            new PropertyMetadata("Loaded", OnListenedEventChanged));

        public static readonly DependencyProperty SourceObjectProperty = DependencyProperty.Register(
            nameof(SourceObject), typeof(object), typeof(EventTrigger),
            new PropertyMetadata(null, OnListenedEventChanged));

        // Undoes the current subscription; null while not listening.
        private Action unsubscribe;

        public EventTrigger()
        {
        }

        /// <summary>The name of the event to listen to. Default "Loaded".</summary>
        public string EventName
        {
            get => (string)GetValue(EventNameProperty);
            set => SetValue(EventNameProperty, value);
        }

        /// <summary>The object whose event is listened to; null means the associated element.</summary>
        public object SourceObject
        {
            get => GetValue(SourceObjectProperty);
            set => SetValue(SourceObjectProperty, value);
        }

        protected override void OnAttached()
        {
            base.OnAttached();
            Subscribe();
        }

        protected override void OnDetaching()
        {
            Unsubscribe();
            base.OnDetaching();
        }

        private static void OnListenedEventChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var trigger = (EventTrigger)d;
            if (trigger.AssociatedObject == null)
                return;
            // The new value is taken from the change itself rather than read back from the property.
            object sourceObject = e.Property == SourceObjectProperty ? e.NewValue : trigger.SourceObject;
            string eventName = e.Property == EventNameProperty ? (string)e.NewValue : trigger.EventName;
            trigger.Unsubscribe();
            trigger.Subscribe(sourceObject, eventName);
        }

        private void Subscribe() => Subscribe(SourceObject, EventName);

        private void Subscribe(object sourceObject, string name)
        {
            // A SourceObject that is bound but still null (no DataContext yet) means no source.
            object source = sourceObject ?? (ReadLocalValue(SourceObjectProperty) == DependencyProperty.UnsetValue ? AssociatedObject : null);
            if (source == null || string.IsNullOrEmpty(name))
                return;

            unsubscribe = SubscribeClrEvent(source, name)
                ?? RoutedEventSubscription.TrySubscribe(source, name, OnEvent)
                ?? throw new ArgumentException(
                    $"The trigger cannot listen to \"{name}\": {source.GetType().FullName} has no public event of that name.");
        }

        private void Unsubscribe()
        {
            var undo = unsubscribe;
            unsubscribe = null;
            undo?.Invoke();
        }

        private void OnEvent(object eventArgs)
        {
            InvokeActions(eventArgs);
        }

        /// <summary>
        /// Subscribes to a CLR event of any delegate type: the handler is built to match the
        /// delegate and hands its last argument to <see cref="OnEvent"/>.
        /// </summary>
        private Action SubscribeClrEvent(object source, string name)
        {
            EventInfo evt = source.GetType().GetEvent(name, BindingFlags.Public | BindingFlags.Instance);
            if (evt == null || evt.EventHandlerType == null)
                return null;

            MethodInfo invoke = evt.EventHandlerType.GetMethod("Invoke");
            ParameterExpression[] parameters = invoke.GetParameters()
                .Select(p => LinqExpression.Parameter(p.ParameterType, p.Name))
                .ToArray();
            LinqExpression argument = parameters.Length == 0
                ? (LinqExpression)LinqExpression.Constant(null, typeof(object))
                : LinqExpression.Convert(parameters[parameters.Length - 1], typeof(object));
            MethodInfo onEvent = typeof(EventTrigger).GetMethod(nameof(OnEvent), BindingFlags.NonPublic | BindingFlags.Instance);
            LinqExpression body = LinqExpression.Call(LinqExpression.Constant(this), onEvent, argument);
            if (invoke.ReturnType != typeof(void))
                body = LinqExpression.Block(body, LinqExpression.Default(invoke.ReturnType));

            Delegate handler = LinqExpression.Lambda(evt.EventHandlerType, body, parameters).Compile();
            evt.AddEventHandler(source, handler);
            return () => evt.RemoveEventHandler(source, handler);
        }
    }

    /// <summary>
    /// Routed events that have no CLR event of the same name on the source's type (attached
    /// events, or events registered on a base class without a wrapper).
    /// </summary>
    internal static class RoutedEventSubscription
    {
        internal static Action TrySubscribe(object source, string name, Action<object> onEvent)
        {
            if (!(source is IInputElement element))
                return null;

            RoutedEvent routedEvent = null;
            for (Type type = source.GetType(); type != null && routedEvent == null; type = type.BaseType)
                routedEvent = EventManager.GetRoutedEventsForOwner(type)?.FirstOrDefault(r => r.Name == name);
            if (routedEvent == null)
                routedEvent = EventManager.GetRoutedEvents()
                    .FirstOrDefault(r => r.Name == name && r.OwnerType.IsInstanceOfType(source));
            if (routedEvent == null)
                return null;

            // A RoutedEventHandler is accepted for every routed event.
            RoutedEventHandler handler = (sender, e) => onEvent(e);
            element.AddHandler(routedEvent, handler);
            return () => element.RemoveHandler(routedEvent, handler);
        }
    }
}
