/*
 * Builds a Prism interaction for creating a new T. It pairs a command that raises a confirmation
 * dialog holding a fresh T with the request it raises, and with an optional trigger action from
 * the T made in the constructor. On confirmation, the command runs that object's NEW command.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Windows;
using System.Windows.Interactivity;

namespace VELRATOR.ModelModuleProject.CommonModel.InteractionBuilder
{
    public class NewInteractionBuilder<T> where T : new()
    {
        /// <summary>
        /// Created once in the constructor and used only to ask for a trigger action; each dialog
        /// gets its own new T.
        /// </summary>
        T instance;

        public NewInteractionBuilder()
        {
            instance = new T();
        }

        public InteractionInfo<T> NewInteraction(string title)
        {
            var newInteraction = new InteractionRequest<IConfirmation>();

            // The command parameter is ignored, so each execution opens the dialog on a fresh T
            // with the given title.
            var newInteractionCommand = new DelegateCommand<T>(newParent =>
            {
                newInteraction.Raise(
                    new Confirmation
                    {
                        Content = new T(),
                        Title = title,
                    },
                    c =>
                    {
                        try
                        {
                            if (c.Confirmed)
                            {
                                // The content is cast back to T, so the NEW command receives the
                                // object as the dialog left it.
                                var fl = (T)c.Content;

                                if (fl is ITypeCommands)
                                {
                                    var f2 = fl as ITypeCommands;
                                    // The enum value is cast to int and used as an index into the
                                    // object's command list.
                                    f2.Commands[((int)ControlCommandType.NEW)].Command.Execute(fl);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            // Exceptions from the NEW command are shown in a message box instead
                            // of leaving the callback.
                            MessageBox.Show(e.ToString());
                        }
                    }
                    );
            });

            // f3 stays null unless the instance supplies a trigger factory.
            TriggerAction<FrameworkElement> f3 = null;

            if (instance is ITriggerFactory && true)
            {
                var t = (instance as ITriggerFactory);
                // The factory supplies the trigger action for the New dialog.
                f3 = t.TriggerActionsFactory(0) as TriggerAction<FrameworkElement>; // NewTriggerAction
            }

            var newInteraction2 = new InteractionInfo<T>
            {
                Command = newInteractionCommand,
                Interaction = newInteraction,
                TriggerAction = f3
            };

            return newInteraction2;
        }
    }
}
