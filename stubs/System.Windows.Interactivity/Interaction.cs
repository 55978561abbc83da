// Stand-in for System.Windows.Interactivity (not served here): only the members this project calls.
// Written for this project from what its callers need; not the library's own source.
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// The triggers attached to an element: in XAML, &lt;i:Interaction.Triggers&gt; on an element
    /// lists triggers that attach to that element. The list takes the element as its inheritance
    /// context, so bindings on the triggers (SourceObject="{Binding ...}") see its DataContext.
    /// </summary>
    public static class Interaction
    {
        private static readonly DependencyProperty TriggersProperty = DependencyProperty.RegisterAttached(
            "ShadowTriggers", typeof(TriggerCollection), typeof(Interaction), new PropertyMetadata(null));

        /// <summary>The element's triggers, made (and attached to it) on first use.</summary>
        public static TriggerCollection GetTriggers(DependencyObject obj)
        {
            var triggers = (TriggerCollection)obj.GetValue(TriggersProperty);
            if (triggers == null)
            {
                triggers = new TriggerCollection(obj);
                obj.SetValue(TriggersProperty, triggers);
            }
            return triggers;
        }
    }

    /// <summary>
    /// The triggers of one element: a trigger added is attached to the element, a removed one is
    /// detached.
    /// </summary>
    public sealed class TriggerCollection : FreezableCollection<TriggerBase>
    {
        private readonly DependencyObject owner;

        internal TriggerCollection(DependencyObject owner)
        {
            this.owner = owner;
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (TriggerBase trigger in e.OldItems)
                    trigger.Detach();
            if (e.NewItems != null)
                foreach (TriggerBase trigger in e.NewItems)
                    trigger.Attach(owner);
        }

        protected override Freezable CreateInstanceCore() => new TriggerCollection(owner);
    }
}
