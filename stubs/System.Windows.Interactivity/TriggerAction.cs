// Stand-in for System.Windows.Interactivity (not served here): only the members this project calls.
// Written for this project from what its callers need; not the library's own source.
using System;

namespace System.Windows.Interactivity
{
    /// <summary>
    /// Something a trigger runs when it fires. A trigger's <see cref="TriggerBase.Actions"/> hold
    /// these; the project's actions derive from <see cref="TriggerAction{T}"/>.
    /// </summary>
    public abstract class TriggerAction : DependencyObject
    {
        private DependencyObject associatedObject;

        // Only TriggerAction<T> derives from this class.
        internal TriggerAction()
        {
        }

        /// <summary>The element the owning trigger is attached to, or null while detached.</summary>
        protected DependencyObject AssociatedObject => associatedObject;

        /// <summary>The type the element must be of for this action to attach to it.</summary>
        internal abstract Type AssociatedObjectTypeConstraint { get; }

        /// <summary>Runs the action; the parameter is what the trigger passes (an event trigger passes the event's arguments).</summary>
        protected abstract void Invoke(object parameter);

        internal void CheckCanAttach(DependencyObject element)
        {
            if (element == null)
                throw new ArgumentNullException(nameof(element));
            if (!AssociatedObjectTypeConstraint.IsInstanceOfType(element))
                throw new InvalidOperationException(
                    $"{GetType().Name} can only be attached to a {AssociatedObjectTypeConstraint.Name}, not to a {element.GetType().Name}.");
        }

        internal void Attach(DependencyObject element)
        {
            CheckCanAttach(element);
            // The same action object may sit in more than one trigger (the project's model
            // classes hand out their actions); it then belongs to the element attached last.
            associatedObject = element;
        }

        internal void Detach(DependencyObject element)
        {
            if (ReferenceEquals(associatedObject, element))
                associatedObject = null;
        }

        internal void CallInvoke(object parameter)
        {
            if (associatedObject != null)
                Invoke(parameter);
        }
    }

    /// <summary>
    /// A trigger action that only attaches to elements of type <typeparamref name="T"/> and sees
    /// its element as a <typeparamref name="T"/>.
    /// </summary>
    public abstract class TriggerAction<T> : TriggerAction where T : DependencyObject
    {
        protected TriggerAction()
        {
        }

        /// <summary>The element the owning trigger is attached to, or null while detached.</summary>
        protected new T AssociatedObject => (T)base.AssociatedObject;

        internal override Type AssociatedObjectTypeConstraint => typeof(T);
    }
}
