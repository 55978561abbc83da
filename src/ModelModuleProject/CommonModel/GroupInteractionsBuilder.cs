/*
 * Builds delete and report commands for lists of T, keyed under the Master interaction mode.
 * Delete needs two accepted confirmation dialogs in turn, the second titled by item count, before
 * each item is passed to a command on a throwaway T instance. Report collects sample IDs and hands
 * them to a view service resolved once from the container.
 */
using Unity;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using VELRATOR.PrismModuleProject.AppConfigs.SIApp;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows;
using System.Windows.Interactivity;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    public class GroupInteractionsBuilder<T> where T: new()
    {
        /// <summary>
        /// For value types this is default(T); for reference types it is a fresh T, whose command
        /// list DeleteGroupEntry uses for every deletion.
        /// </summary>
        private T temp = default(T) != null ? default(T) : new T();
        private IUnityContainer container;
        private SIViewsService viewsService;

        public GroupInteractionsBuilder(IUnityContainer container)
        {
            this.container = container;
            viewsService = container.Resolve<SIViewsService>();
        }

        /// <summary>
        /// Index 0 gives ConfirmationDialogListAction and 1 gives
        /// ConfirmationDialogOnlyTitleAction, in the same order as the two delete interactions; any
        /// other value yields null.
        /// </summary>
        private static TriggerAction<FrameworkElement> TriggerActionsFactory(int type)
        {
            switch (type)
            {
                case 0:
                    return new ConfirmationDialogListAction();
                case 1:
                    return new ConfirmationDialogOnlyTitleAction();
                default:
                    // error
                    return null;
            }
        }

        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<T>>>> CreateDialogDictionary()
        {
            var deleteInteraction1 = new InteractionRequest<IConfirmation>();
            var deleteInteraction2 = new InteractionRequest<IConfirmation>();
            var action = new Action<T>(DeleteGroupEntry);
            var deleteEntryCommand = new DelegateCommand<List<T>>((
                t1) => { FirstConfirmation(deleteInteraction1, deleteInteraction2, t1, action); });
            // The two lists are parallel: the trigger action at each index serves the interaction
            // request at that index.
            InteractionInfo2<List<T>> deleteGroupInfo = new InteractionInfo2<List<T>>()
            {
                Command = deleteEntryCommand,
                Interactions = new List<InteractionRequest<IConfirmation>>() { deleteInteraction1, deleteInteraction2 },
                TriggerActions = new List<TriggerAction<FrameworkElement>>()
                    {
                        TriggerActionsFactory(0),
                        TriggerActionsFactory(1)
                    }
            };
            var reportInteraction = new InteractionRequest<IConfirmation>();
            var reportEntryCommand = new DelegateCommand<List<T>>((t1) => { Report(t1); });
            // The report entry has only a command, with no confirmation dialogs or trigger
            // actions.
            InteractionInfo2<List<T>> reportGroupInfo = new InteractionInfo2<List<T>>()
            {
                Command = reportEntryCommand
            };
            var di = new Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<T>>>>();
            var dic = new Dictionary<InteractionType, InteractionInfo2<List<T>>>
            {
                { InteractionType.DeleteGroup, deleteGroupInfo },
                { InteractionType.ReportGroup, reportGroupInfo }
            };
            // Only the Master mode gets an entry, so a lookup for any other mode finds no key.
            di.Add(InteractionMode.Master, dic);
            return di;
        }

        /// <summary>
        /// Raises the first dialog with the selected list as its content; only confirming it leads
        /// to the second dialog, so cancelling here deletes nothing.
        /// </summary>
        private void FirstConfirmation(InteractionRequest<IConfirmation> deleteInteraction1, InteractionRequest<IConfirmation> deleteInteraction2, List<T> t1, Action<T> action)
        {
            deleteInteraction1.Raise(
                new Confirmation { Content = t1, Title = "Do you want to delete selection ?" },
                (c1) =>
                {
                    if (c1.Confirmed)
                    {
                        // FIRST CONFIRMATION OK
                        SecondConfirmation(deleteInteraction2, c1, action);
                    }
                    string message = c1.Confirmed ? "The user accepted." : "The user cancelled.";
                });
        }

        private void SecondConfirmation(InteractionRequest<IConfirmation> deleteInteraction2, IConfirmation c1, Action<T> action)
        {
            string warningTitle = ComposeWarningTitle(c1.Content);
            deleteInteraction2.Raise(
                new Confirmation { Content = c1.Content, Title = warningTitle },
                (c2) =>
                {
                    if (c2.Confirmed)
                    {
                        // SECOND CONFIRMATION OK
                        var t3 = (List<T>)c2.Content;
                        // Items are deleted one at a time in list order, and an exception from one
                        // deletion stops the remaining ones.
                        foreach (T o in t3)
                        {
                            action.Invoke(o);
                        }
                    }
                    string message = c2.Confirmed ? "The user accepted." : "The user cancelled.";
                });

        }

        private string ComposeWarningTitle(object p)
        {
            var items = (List<T>)p;
            StringBuilder sb = new StringBuilder();
            int count = items.Count;
            // Up to 30 items give the plain question; 31 or more give the stronger warning, for
            // example "WARNING ! Are you ABSOLUTELY sure you want to delete 31 records !!?".
            if (count <= 30) sb.AppendFormat("Are you sure you want to delete {0} records ?", count);
            else if (count > 30) sb.AppendFormat("WARNING ! Are you ABSOLUTELY sure you want to delete {0} records !!?", count);
            return sb.ToString();
        }

        private void DeleteGroupEntry(T o)
        {
            // Does nothing when T does not implement ITypeCommands; otherwise it executes the
            // command at index 3 of the throwaway instance's list with the item.
            if (temp is ITypeCommands)
            {
                ITypeCommands ic = temp as ITypeCommands;
                if (ic != null)
                {
                    ic.Commands[3].Command.Execute(o);
                }
            }
        }

        private void Report(List<T> t1)
        {
            List<int> siix = new List<int>();
            foreach (T o in t1)
            {
                // Assumes every item is a Sample: for any other T the cast through object throws
                // InvalidCastException and aborts the report.
                Sample s = (Sample)(object)o;
                siix.Add(s.SampleId);
            }
            viewsService.ReportViewCmd.Execute(siix);
        }
    }
}
