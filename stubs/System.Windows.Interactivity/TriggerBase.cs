// Stand-in for System.Windows.Interactivity (not served here): only the members this project calls.
// Written for this project from what its callers need; not the library's own source.
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Windows.Markup;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// A trigger: attached to an element, it runs its <see cref="Actions"/> when its condition
    /// occurs (for <see cref="EventTrigger"/>, when an event is raised). A Freezable, so that in an
    /// element's <see cref="Interaction"/> triggers it sees the element's DataContext.
    /// </summary>
    [ContentProperty(nameof(Actions))]
    public abstract class TriggerBase : Freezable
    {
        private DependencyObject associatedObject;

        protected TriggerBase()
        {
            Actions = new TriggerActionCollection(this);
        }

        /// <summary>The actions run when the trigger fires, in order.</summary>
        public TriggerActionCollection Actions { get; }

        /// <summary>The element this trigger is attached to, or null while detached.</summary>
        protected DependencyObject AssociatedObject => associatedObject;

        /// <summary>
        /// Attaches the trigger, and its actions, to <paramref name="dependencyObject"/>. A trigger
        /// belongs to one element at a time: attaching it to the same element again does nothing,
        /// attaching it to another while attached throws.
        /// </summary>
        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == null)
                throw new ArgumentNullException(nameof(dependencyObject));
            if (ReferenceEquals(associatedObject, dependencyObject))
                return;
            if (associatedObject != null)
                throw new InvalidOperationException("This trigger is already attached to another element; detach it first.");

            foreach (TriggerAction action in Actions)
                action.CheckCanAttach(dependencyObject);

            associatedObject = dependencyObject;
            foreach (TriggerAction action in Actions)
                action.Attach(dependencyObject);
            OnAttached();
        }

        /// <summary>Detaches the trigger and its actions from their element; the trigger stops firing.</summary>
        public void Detach()
        {
            if (associatedObject == null)
                return;

            OnDetaching();
            foreach (TriggerAction action in Actions)
                action.Detach(associatedObject);
            associatedObject = null;
        }

        /// <summary>Called after the trigger has been attached: start listening here.</summary>
        protected virtual void OnAttached()
        {
        }

        /// <summary>Called before the trigger is detached: stop listening here.</summary>
        protected virtual void OnDetaching()
        {
        }

        /// <summary>Runs every action with <paramref name="parameter"/>, in order. Does nothing while detached.</summary>
        protected void InvokeActions(object parameter)
        {
            if (associatedObject == null)
                return;
            // A copy, so an action may change the collection while the actions run.
            foreach (TriggerAction action in new List<TriggerAction>(Actions))
                action.CallInvoke(parameter);
        }

        internal DependencyObject AttachedElement => associatedObject;

        protected override Freezable CreateInstanceCore() => (Freezable)Activator.CreateInstance(GetType());
    }

    /// <summary>
    /// The actions of one trigger. An action added while the trigger is attached is attached to
    /// the trigger's element at once; a removed one is detached.
    /// </summary>
    public sealed class TriggerActionCollection : Collection<TriggerAction>
    {
        private readonly TriggerBase owner;

        internal TriggerActionCollection(TriggerBase owner)
        {
            this.owner = owner;
        }

        protected override void InsertItem(int index, TriggerAction item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            if (owner.AttachedElement != null)
                item.Attach(owner.AttachedElement);
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, TriggerAction item)
        {
            if (item == null)
                throw new ArgumentNullException(nameof(item));
            var element = owner.AttachedElement;
            var old = this[index];
            if (element != null && !ReferenceEquals(old, item))
            {
                item.Attach(element);
                old.Detach(element);
            }
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            var element = owner.AttachedElement;
            if (element != null)
                this[index].Detach(element);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            var element = owner.AttachedElement;
            if (element != null)
                foreach (var item in this)
                    item.Detach(element);
            base.ClearItems();
        }
    }
}
