/*
 * Builds the New, Edit and Delete interactions for an entity type T, but seeds the New dialog with
 * a fresh object that carries the command parameter's ControlId instead of a blank T. Each entry
 * pairs a confirmation request, a command that raises it and a trigger action from a T instance.
 * On confirmation, content that implements ITypeCommands runs its command at index 1, 2 or 3. The
 * result is always keyed under InteractionMode.Master.
 */
using System;
using System.Collections.Generic;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.PrismModuleProject.AppConfigs.SIApp;
using System.Windows;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using Unity;

namespace VELRATOR.ModelModuleProject.CommonModel.InteractionBuilder
{
    public class InteractionBuilderDialogMS<T> where T : ITriggerFactory, new()
    {
        /// <summary>
        /// For a reference type this is a new T, and for a value type it is default(T). It is used
        /// only to obtain trigger actions.
        /// </summary>
        private T parentInstance = default(T) != null ? default(T) : new T();
        private IUnityContainer container;

        private SIViewsService viewsService;

        /// <summary>
        /// Stores the container and resolves SIViewsService from it once, during construction.
        /// </summary>
        public InteractionBuilderDialogMS(IUnityContainer container)
        {
            this.container = container;
            viewsService = this.container.Resolve<SIViewsService>();
        }

        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<T>>> Interactions(InteractionMode mode)
        {
            #region  Create Interactions
            Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<T>>> interactions = new Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<T>>>();
            InteractionRequest<IConfirmation> newInteraction = new InteractionRequest<IConfirmation>();
            DelegateCommand<T> newCommand = new DelegateCommand<T>((T a) =>
            {
                // CreateType runs on each execution, so every New dialog gets its own object; the
                // parameter a itself never becomes the dialog content.
                newInteraction.Raise(new Confirmation() { Content = CreateType(a), Title = InteractionType.New.ToString() }, (c =>
                {
                    try
                    {
                        if (c.Confirmed)
                        {
                            var s1 = (T)c.Content;
                            // Index 1 runs only for confirmed content implementing ITypeCommands;
                            // an exception from it is shown in a message box and not rethrown.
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
                // The parameter itself is the content, so edits made through the dialog apply to
                // the caller's object before index 2 runs.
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
                deleteInteraction.Raise(new Confirmation() { Content = a, Title = "Do you want to " + InteractionType.Delete.ToString().ToLower() + " record ?" }, (c =>
                {
                    if (c.Confirmed)
                    {
                        try
                        {
                            var s1 = (T)c.Content;
                            if (s1 is ITypeCommands) { var s2 = s1 as ITypeCommands; s2.Commands[3].Command.Execute(s1); }
                        }
                        catch (Exception e) { MessageBox.Show(e.ToString()); }
                    }
                }));
            });
            // Delete confirmation reuses the parameter as content, and on confirmation index 3 of
            // its Commands runs.
            InteractionInfo<T> deleteInfo = new InteractionInfo<T>() { Command = deleteCommand, Interaction = deleteInteraction, TriggerAction = parentInstance.TriggerActionsFactory(2) /* the entities give their delete confirmation as 2 */ };

            Dictionary<InteractionType, InteractionInfo<T>> masterInteraction = new Dictionary<InteractionType, InteractionInfo<T>>()
            {
                { InteractionType.New,newInfo },
                { InteractionType.Edit,editInfo },
                { InteractionType.Delete,deleteInfo }
            };
            // The mode argument is not used here, so the returned dictionary always has the single
            // key InteractionMode.Master.
            interactions.Add(InteractionMode.Master, masterInteraction);

            #endregion
            return interactions;
        }

        /// <summary>
        /// Maps the New command's parameter to dialog content. For example, a Person with some
        /// ControlId yields a new Person with the same ControlId and every other member at its
        /// default; Institution and Note work the same way. A null parameter fails each is test and
        /// falls through to a new T.
        /// </summary>
        private object CreateType(T a)
        {
            #region Create Type
            if (a is Person)
            {
                Person p = new Person();
                // Only ControlId is copied; the as cast cannot yield null because the is test
                // above has matched.
                p.ControlId = (a as Person).ControlId;
                return p;
            }
            else if (a is Institution)
            {
                Institution ins = new Institution();
                ins.ControlId = (a as Institution).ControlId;
                return ins;
            }
            else if (a is Note)
            {
                Note n = new Note();
                n.ControlId = (a as Note).ControlId;
                return n;
            }
            else
            {
                // Whatever is returned is later cast to T in the confirmation callback, so the new
                // Person, Institution or Note must be assignable to T.
                return new T();
            }
            #endregion
        }
    }
}
