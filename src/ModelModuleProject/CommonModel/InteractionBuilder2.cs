/*
 * Builds the Prism interactions for a parent entity P, each a command that raises a confirmation
 * dialog and, once the user confirms, runs the matching command from the content's ITypeCommands
 * list. Every command is paired with its InteractionRequest and with a trigger action taken by
 * index from the P made in the constructor. Each Interactions call returns the New, Edit and
 * Delete entries keyed by InteractionType, nested under the given mode.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.Generic;
using System.Windows;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public class InteractionBuilder2<P, C> where P : ITriggerFactory, new() where C : new()
    {
        /// <summary>
        /// Supplies trigger actions by index; no dialog ever shows this instance as its content.
        /// </summary>
        P parentInstance;
        C childInstance;

        public InteractionBuilder2()
        {
            parentInstance = new P();
            childInstance = new C();
        }

        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<P>>>
            Interactions(InteractionMode mode)
        {
            // The outer map gets exactly one key, the mode passed in, so callers look it up with
            // that same mode.
            var iis = new Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<P>>>();

            var newInteraction = new InteractionRequest<IConfirmation>();
            // Ignores its parameter and opens the dialog on a fresh P titled "New", the enum name.
            var newNotificationCommand = new DelegateCommand<P>(newParent =>
            {
                newInteraction.Raise(
                    new Confirmation
                    {
                        Content = new P(),
                        Title = InteractionType.New.ToString(),
                    },
                    c =>
                    {
                        try
                        {
                            // Cancelling does nothing. On confirm, the P is cast back and its NEW
                            // command runs if it implements ITypeCommands, and any exception is
                            // shown in a message box.
                            if (c.Confirmed)
                            {
                                var fl = (P)c.Content;

                                if (fl is ITypeCommands)
                                {
                                    var f2 = fl as ITypeCommands;
                                    f2.Commands[(int)ControlCommandType.NEW].Command.Execute(fl);
                                }
                            }
                        }
                        catch (Exception e)
                        {
                            MessageBox.Show(e.ToString());
                        }
                    }
                    );
            });
            var newNotification = new InteractionInfo<P>
            {
                Command = newNotificationCommand,
                Interaction = newInteraction,
                TriggerAction = parentInstance.TriggerActionsFactory(0)
            };

            var newChildInteraction = new InteractionRequest<IConfirmation>();
            // Unlike New, this uses its parameter: when C implements ISetParent<P,C>, the P passed
            // in is set as the parent of the fresh C before the dialog opens.
            var newChildNotificationCommand = new DelegateCommand<P>(newParent =>
            {
                Confirmation newChild = new Confirmation();

                C frm2;
                frm2 = new C();

                if(frm2 is ISetParent<P,C>)
                {
                    var f1 = frm2 as ISetParent<P, C>;
                    f1.SetParent(newParent);
                }

                newChild.Content = frm2;
                // The title is the enum name "NewChild".
                newChild.Title = InteractionType.NewChild.ToString();

                newChildInteraction.Raise(
                    newChild,
                    c =>
                    {
                        if (c.Confirmed)
                        {
                            // The content is cast to C, not P, so the child's own NEW command runs
                            // with the child as parameter.
                            var fl = (C)c.Content;

                            if (fl is ITypeCommands)
                            {
                                var f2 = fl as ITypeCommands;
                                f2.Commands[(int)ControlCommandType.NEW].Command.Execute(fl);
                            }
                        }
                    }
                    );
            });
            var newChildNotification = new InteractionInfo<P>
            {
                Command = newChildNotificationCommand,
                Interaction = newChildInteraction,
                TriggerAction = parentInstance.TriggerActionsFactory(1)
            };

            var editInteraction = new InteractionRequest<IConfirmation>();
            // Edit shows the P passed in, not a new one, so the EDIT command receives that same
            // object on confirm.
            var editCommand = new DelegateCommand<P>(o =>
            {
                editInteraction.Raise(
                    new Confirmation
                    {
                        Content = o,
                        Title = InteractionType.Edit.ToString(),
                    },
                    c =>
                    {
                        if (c.Confirmed)
                        {
                            try
                            {
                                var f1 = (P)c.Content;

                                if (f1 is ITypeCommands)
                                {
                                    var f2 = f1 as ITypeCommands;
                                    f2.Commands[(int)ControlCommandType.EDIT].Command.Execute(f1);
                                }
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(e.ToString());
                            }
                        }
                    }
                    );
            });
            var editNotification = new InteractionInfo<P>
            {
                Command = editCommand,
                Interaction = editInteraction,
                TriggerAction = parentInstance.TriggerActionsFactory(2)
            };

            var deleteInteraction = new InteractionRequest<IConfirmation>();
            var deleteCommand = new DelegateCommand<P>(o =>
            {
                deleteInteraction.Raise(
                    new Confirmation
                    {
                        Content = o,
                        Title = "Do you want to " + InteractionType.Delete.ToString().ToLower() + " record ?",
                    },
                    c =>
                    {
                        if (c.Confirmed)
                        {
                            try
                            {
                                // As with Edit, the confirmed content is the same P that was
                                // passed to the command, and DELETE runs on it.
                                var f1 = (P)c.Content;

                                if (f1 is ITypeCommands)
                                {
                                    var f2 = f1 as ITypeCommands;
                                    f2.Commands[(int)ControlCommandType.DELETE].Command.Execute(f1);
                                }
                            }
                            catch (Exception e)
                            {
                                MessageBox.Show(e.ToString());
                            }
                        }
                    }
                    );
            });
            var deleteNotification = new InteractionInfo<P>
            {
                Command = deleteCommand,
                Interaction = deleteInteraction,
                TriggerAction = parentInstance.TriggerActionsFactory(2) /* the entities give their delete confirmation as 2 */
            };

            // Only these three entries go into the map, each InteractionType appearing once.
            var iseq = new Dictionary<InteractionType, InteractionInfo<P>>
            {
                { InteractionType.New, newNotification },
                { InteractionType.Edit, editNotification },
                { InteractionType.Delete, deleteNotification },
            };

            // Add cannot collide here because iis was created empty in this call.
            iis.Add(mode, iseq);

            return iis;
        }
    }
}
