/*
 * Builds, for an entity type T, dictionaries that map an interaction mode to entries that each
 * pair a Prism InteractionRequest with a DelegateCommand that raises it and a trigger action taken
 * from a T instance. When a command runs, it raises a confirmation whose Content is a T. If the
 * listener confirms and that content implements ITypeCommands, the command at a fixed position in
 * its Commands list runs with the content as parameter. InteractionBuilder produces only New,
 * while InteractionBuilder3 also adds Edit, Delete and Report. Each call to Interactions creates
 * new requests and commands, and only the T instance is kept between calls.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.PrismModuleProject.AppConfigs.SIApp;
using Unity;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.Generic;
using System.Windows;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    /// <summary>
    /// InteractionBuilder is a dictionary generator and take generic type as reference of method and type lookup
    /// </summary>
    /// ----------------------------------------------------------------------------------------------
    ///  NEW Record 
    /// ----------------------------------------------------------------------------------------------
    public class InteractionBuilder<T> where T : ITriggerFactory, new()
    {
        /// <summary>
        /// For a reference type default(T) is null, so a new T is built; for a value type
        /// default(T) is non-null and is used as is. This instance is only asked for trigger
        /// actions.
        /// </summary>
        private T instance = default(T) != null ? default(T) : new T();
        
        /// <summary>
        /// Returns a dictionary with the single key mode, whose inner dictionary holds only the New
        /// entry.
        /// </summary>
        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<T>>> Interactions(InteractionMode mode)
        {
            #region  Create Interactions
            Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<T>>> interactions = new Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<T>>>();
            InteractionRequest<IConfirmation> newInteraction = new InteractionRequest<IConfirmation>();
            // The closure captures newInteraction, the same object stored in newInfo.Interaction,
            // so a listener bound to that property receives this Raise. The parameter a is
            // ignored, and the dialog always starts from a freshly built T.
            DelegateCommand<T> newCommand = new DelegateCommand<T>((T a) =>
            {
                newInteraction.Raise(new Confirmation() { Content = new T(), Title = InteractionType.New.ToString() }, (c =>
                {
                    try
                    {
                        // The callback runs after the listener closes the confirmation; an
                        // unconfirmed result does nothing.
                        if (c.Confirmed)
                        {
                            var s1 = (T)c.Content;
                            // Content without ITypeCommands is dropped silently; otherwise the
                            // entry at index 1 runs, and any exception is shown in a message box
                            // with its full text instead of propagating.
                            if (s1 is ITypeCommands) { var s2 = s1 as ITypeCommands; s2.Commands[1].Command.Execute(s1); }
                        }
                    }
                    catch (Exception e) { MessageBox.Show(e.ToString()); }
                }));
            });
            // The trigger action is requested by the integer value of InteractionType.New, so T's
            // factory must recognise that number.
            InteractionInfo<T> newInfo = new InteractionInfo<T>() { Command = newCommand, Interaction = newInteraction, TriggerAction = instance.TriggerActionsFactory((int)InteractionType.New) };

            var interactionPerson = new Dictionary<InteractionType, InteractionInfo<T>>()
            {
                { InteractionType.New,newInfo }
            };

            interactions.Add(mode, interactionPerson);

            #endregion
            return interactions;
        }
    }

    /// <summary>
    /// InteractionBuilder3 is a dictionary generator and take generic type as reference of method and type lookup
    /// </summary>
    public class InteractionBuilder3<T> where T : ITriggerFactory, new()
    {
        private T parentInstance = default(T) != null ? default(T) : new T();
        private IUnityContainer container;

        private SIViewsService viewsService;

        /// <summary>
        /// The container is kept, and SIViewsService is resolved from it once, here, so a
        /// resolution failure surfaces at construction.
        /// </summary>
        public InteractionBuilder3(IUnityContainer container)
        {
            this.container = container;
            viewsService = this.container.Resolve<SIViewsService>();
        }

        /// <summary>
        /// The inner dictionary holds four entries, New, Edit, Delete and Report, all under the
        /// given mode.
        /// </summary>
        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<T>>> Interactions(InteractionMode mode)
        {
            #region  Create Interactions
            Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<T>>> interactions = new Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<T>>>();
            InteractionRequest<IConfirmation> newInteraction = new InteractionRequest<IConfirmation>();
            DelegateCommand<T> newCommand = new DelegateCommand<T>((T a) =>
            {
                newInteraction.Raise(new Confirmation() { Content = new T(), Title = InteractionType.New.ToString() }, (c =>
                {
                    try
                    {
                        if (c.Confirmed)
                        {
                            var s1 = (T)c.Content;
                            if (s1 is ITypeCommands) { var s2 = s1 as ITypeCommands; s2.Commands[1].Command.Execute(s1); }
                        }
                    }
                    catch (Exception e) { MessageBox.Show(e.ToString()); }
                }));
            });
            InteractionInfo<T> newInfo = new InteractionInfo<T>() { Command = newCommand, Interaction = newInteraction, TriggerAction = parentInstance.TriggerActionsFactory((int)InteractionType.New) };

            InteractionRequest<IConfirmation> editInteraction = new InteractionRequest<IConfirmation>();
            DelegateCommand<T> editCommand = new DelegateCommand<T>((T o) =>
            {
                // Edit places the command parameter itself in Content, so any change the dialog
                // makes to it is a change to the caller's object; on confirmation, index 2 of its
                // Commands runs.
                editInteraction.Raise(new Confirmation() { Content = o, Title = InteractionType.Edit.ToString() }, (c =>
                {
                    if (c.Confirmed)
                    {
                        try
                        {
                            var s1 = (T)c.Content;
                            if (s1 is ITypeCommands) { var s2 = s1 as ITypeCommands; s2.Commands[2].Command.Execute(s1); }
                        }
                        catch (Exception e) { MessageBox.Show(e.ToString()); }
                    }
                }));
            });
            InteractionInfo<T> editInfo = new InteractionInfo<T>() { Command = editCommand, Interaction = editInteraction, TriggerAction = parentInstance.TriggerActionsFactory((int)InteractionType.Edit) };

            InteractionRequest<IConfirmation> deleteInteraction = new InteractionRequest<IConfirmation>();
            DelegateCommand<T> deleteCommand = new DelegateCommand<T>((T a) =>
            {
                // Lowering the enum name Delete gives the title "Do you want to delete record ?";
                // the object is passed through unchanged.
                deleteInteraction.Raise(new Confirmation() { Content = a, Title = "Do you want to " + InteractionType.Delete.ToString().ToLower() + " record ?" }, (c =>
                {
                    if (c.Confirmed)
                    {
                        try
                        {
                            var s1 = (T)c.Content;
                            // Delete uses index 3, New 1 and Edit 2, so these positions must match
                            // the order of each entity's Commands.
                            if (s1 is ITypeCommands) { var s2 = s1 as ITypeCommands; s2.Commands[3].Command.Execute(s1); }
                        }
                        catch (Exception e) { MessageBox.Show(e.ToString()); }
                    }
                }));
            });

            InteractionRequest<IConfirmation> reportInteraction = new InteractionRequest<IConfirmation>();
            // Running the Report command does nothing, and reportInfo is built without a
            // TriggerAction.
            DelegateCommand<T> reportCommand = new DelegateCommand<T>((T a) => { });
            InteractionInfo<T> reportInfo = new InteractionInfo<T>() { Command = reportCommand, Interaction = reportInteraction };   // Report
            
            InteractionInfo<T> deleteInfo = new InteractionInfo<T>() { Command = deleteCommand, Interaction = deleteInteraction, TriggerAction = parentInstance.TriggerActionsFactory(2) /* the entities give their delete confirmation as 2 */ };
            
            Dictionary<InteractionType, InteractionInfo<T>> masterInteraction = new Dictionary<InteractionType, InteractionInfo<T>>()
            {
                { InteractionType.New,newInfo },
                { InteractionType.Edit,editInfo },
                { InteractionType.Delete,deleteInfo },
                { InteractionType.Report,reportInfo }
            };
            interactions.Add(mode, masterInteraction);

            #endregion
            return interactions;
        }
    }
}
