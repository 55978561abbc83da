/*
 * Builds a single Filter interaction for T. The command calls ResetDialogFilter on the object
 * passed in as SISampleFilter2 and shows that object in a confirmation dialog. When the user
 * confirms, it runs the object's READ command. The command, its InteractionRequest and trigger
 * action 0 from the T made in the constructor are returned under InteractionType.Filter, nested
 * under the given mode.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.Generic;
using System.Windows;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public class InteractionBuilder4<T> where T : ITriggerFactory, new()
    {
        T parentInstance;

        public InteractionBuilder4()
        {
            parentInstance = new T();
        }

        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<T>>> Interactions(InteractionMode mode)
        {
            var iis = new Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<T>>>();

            var filterInteraction = new InteractionRequest<IConfirmation>();
            var filterCommand = new DelegateCommand<T>(o =>
            {
                // The parameter is both reset and used as dialog content, so the dialog edits the
                // same object the caller passed.
                var o2 = o as CMModel.SISampleFilter2;
                o2.ResetDialogFilter();

                var x = new Confirmation
                {
                    Content = o2,
                    Title = InteractionType.Filter.ToString(),
                };

                filterInteraction.Raise(
                    x,
                    c =>
                        {
                            try
                            {
                                if (c.Confirmed)
                                {
                                    // The content is the object reset earlier, cast back to T and
                                    // then to SISampleFilter2.
                                    var x1 = (T)c.Content;
                                    var x2 = x1 as CMModel.SISampleFilter2;

                                    x2.PrintId("before refresh");

                                    if (x1 is ITypeCommands)
                                    {
                                        var f1 = x1 as ITypeCommands;
                                        // READ runs with the confirmed filter object as its own
                                        // parameter.
                                        f1.Commands[(int)ControlCommandType.READ].Command.Execute(x1);
                                    }
                                }
                            }
                            catch (Exception e)
                            {
                                // Exceptions are shown in a message box instead of leaving the
                                // callback.
                                MessageBox.Show(e.ToString());
                            }
                        }
                );
            });

            var filterNotification = new InteractionInfo<T>
            {
                Command = filterCommand,
                Interaction = filterInteraction,
                TriggerAction = parentInstance.TriggerActionsFactory(0) // FilterTriggerAction 
            };

            var iseq = new Dictionary<InteractionType, InteractionInfo<T>>
            {
                { InteractionType.Filter, filterNotification },
            };

            // iis is new in this call, so it holds just this mode and the one Filter entry.
            iis.Add(mode, iseq);

            return iis;
        }
    }
}
