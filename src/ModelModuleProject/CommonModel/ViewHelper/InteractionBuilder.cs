/*
 * Wires the Master-mode interactions of an IInteractions source onto a WPF view. For each entry
 * with a non-null value whose key is New, Edit, NewChild, Delete or Filter, it builds an
 * EventTrigger that listens for the "Raised" event on the entry's Interaction object, runs the
 * entry's TriggerAction, and attaches to the view. The first overload also collects the commands
 * of the entries into a list supplied by the caller.
 */
using Prism.Commands;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Interactivity;

namespace VELRATOR.ModelModuleProject.CommonModel.ViewHelper
{
    public static class InteractionBuilder
    {
        public static void SetupMasterInteractions<T> (List<DelegateCommand<T>> ctx,IInteractions<T> interct,DependencyObject view)
        {
            try
            {
                // Any exception during setup is caught and shown in a message box, so the entries
                // after the failing one are not processed.
                var interactions = interct.Interactions[InteractionMode.Master];
                foreach (var item in interactions)
                {
                    if (item.Value != null)
                    {
                        // The command is collected before the switch. An entry whose key is not
                        // among the five cases still adds its command but gets no trigger.
                        ctx.Add(item.Value.Command);
                        // All five cases call CreateTrigger the same way, and any other key is
                        // skipped.
                        switch (item.Key)
                        {
                            case InteractionType.New:
                                CreateTrigger(item, view);
                                break;
                            case InteractionType.Edit:
                                CreateTrigger(item, view);
                                break;
                            case InteractionType.NewChild:
                                CreateTrigger(item, view);
                                break;
                            case InteractionType.Delete:
                                CreateTrigger(item, view);
                                break;
                            case InteractionType.Filter:
                                CreateTrigger(item, view);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        /// <summary>
        /// This does the same setup as the overload above but does not collect any commands.
        /// </summary>
        public static void SetupMasterInteractions<T>(IInteractions<T> interct, DependencyObject view)
        {
            try
            {
                var interactions = interct.Interactions[InteractionMode.Master];
                foreach (var item in interactions)
                {
                    if (item.Value != null)
                    {
                        switch (item.Key)
                        {
                            case InteractionType.New:
                                CreateTrigger(item, view);
                                break;
                            case InteractionType.Edit:
                                CreateTrigger(item, view);
                                break;
                            case InteractionType.NewChild:
                                CreateTrigger(item, view);
                                break;
                            case InteractionType.Delete:
                                CreateTrigger(item, view);
                                break;
                            case InteractionType.Filter:
                                CreateTrigger(item, view);
                                break;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }
        }
        private static void CreateTrigger<T>(KeyValuePair<InteractionType, InteractionInfo<T>> interaction, DependencyObject view)
        {
            // An entry without a TriggerAction gets no trigger at all.
            if (interaction.Value.TriggerAction is null == false)
            {
                System.Windows.Interactivity.EventTrigger trigger = new System.Windows.Interactivity.EventTrigger();
                trigger.EventName = "Raised";
                trigger.SourceObject = interaction.Value.Interaction;
                trigger.Actions.Add(interaction.Value.TriggerAction);
                // Each call attaches a new trigger, so running setup twice on the same view makes
                // the action fire twice for each Raised event.
                trigger.Attach(view);
            }
        }
    }
}
