/*
 * Builds a two-stage delete confirmation for a list of items, plus WPF trigger actions that show
 * custom dialogs for Prism interaction requests. CreateDialogDictionary wires a command that
 * raises the first confirmation with the selected list. Accepting it raises a second confirmation
 * whose title depends on the item count, and accepting that runs the suite's per-item action on
 * each element. The command, both requests and their trigger actions are bundled once and shared
 * by reference under every interaction mode the suite registers. The two dialog actions each open
 * a modal window around a selection view and call the request's callback once the window closes.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using Prism.Commands;
using Prism.Interactivity.InteractionRequest;
using VELRATOR.ModelModuleProject.CommonModel;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System.Windows.Interactivity;
using System.Text;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    public class InteractionFactory
    {
        /// <summary>
        /// Chooses which model type supplies the per-item action and which interaction modes get
        /// registered.
        /// </summary>
        public enum InteractionSuite
        {
            Test,
            Sample,
            Animal
        };

        /// <summary>
        /// Index 0 gives the list-style confirmation view and 1 the title-only one, listed in the
        /// same order as the two requests below; any other value yields null.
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
                    return null;
            }
        }

        /// <summary>
        /// Each lambda runs the command at index 2 of the chosen type's Commands2, looked up when
        /// the lambda runs, not when it is built; an unlisted suite value returns null.
        /// </summary>
        private Action<T> CreateDialogAction<T>(InteractionSuite type)
        {
            switch (type)
            {
                case InteractionSuite.Test:
                    return (o) => Test.Commands2[2].Command.Execute(o);
                case InteractionSuite.Sample:
                    return (o) => Sample.Commands2[2].Command.Execute(o);
                case InteractionSuite.Animal:
                    return (o) => Animal.Commands2[2].Command.Execute(o);
                default:
                    return null;
            }
        }

        /// <summary>
        /// The command's closure captures both requests, and Interactions exposes the same two, so
        /// views bind to the very objects the command raises on.
        /// </summary>
        public Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<T>>>> CreateDialogDictionary<T>(InteractionSuite type)
        {
            
            var deleteInteraction1 = new InteractionRequest<IConfirmation>();
            var deleteInteraction2 = new InteractionRequest<IConfirmation>();
            
            var del = this.CreateDialogAction<T>(type);

            // The command parameter is the selection list; executing it only raises the first
            // request, and nothing is deleted until both dialogs are confirmed.
            var command = new DelegateCommand<List<T>>(t1 => this.FirstConfirmation<T>(deleteInteraction1, deleteInteraction2, t1, del));
            var intercommand = new InteractionInfo2<List<T>>
            {
                Command = command,
                Interactions = new List<InteractionRequest<IConfirmation>> { deleteInteraction1, deleteInteraction2 },
                TriggerActions = new List<TriggerAction<FrameworkElement>> { TriggerActionsFactory(0), TriggerActionsFactory(1) }
            };

            return CreateDictionaryStruct(intercommand, type);
        }


        /// <summary>
        /// One InteractionInfo2 instance is stored under DeleteGroup for each mode, so all modes
        /// share the same command and requests. Sample gets Master and Slave, Test gets Master,
        /// Slave and Detail, Animal gets Master and Detail; any other value returns an empty
        /// dictionary.
        /// </summary>
        private static Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<T>>>> CreateDictionaryStruct<T>(InteractionInfo2<List<T>> interactionDel, InteractionSuite type )
        {
            var dict = new Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<List<T>>>>();
            var masterDelegateDict = new Dictionary<InteractionType, InteractionInfo2<List<T>>>();
            var slaveDelegateDict = new Dictionary<InteractionType, InteractionInfo2<List<T>>>();
            var detailDelegateDict = new Dictionary<InteractionType, InteractionInfo2<List<T>>>();

            switch (type)
            {
                case InteractionSuite.Sample:
                    masterDelegateDict.Add(InteractionType.DeleteGroup, interactionDel);
                    slaveDelegateDict.Add(InteractionType.DeleteGroup, interactionDel);
                    dict.Add(InteractionMode.Master, masterDelegateDict);
                    dict.Add(InteractionMode.Slave, slaveDelegateDict);
                    break;
                case InteractionSuite.Test:
                    masterDelegateDict.Add(InteractionType.DeleteGroup, interactionDel);
                    slaveDelegateDict.Add(InteractionType.DeleteGroup, interactionDel);
                    detailDelegateDict.Add(InteractionType.DeleteGroup, interactionDel);
                    dict.Add(InteractionMode.Master, masterDelegateDict);
                    dict.Add(InteractionMode.Slave, slaveDelegateDict);
                    dict.Add(InteractionMode.Detail, detailDelegateDict);
                    break;
                case InteractionSuite.Animal:
                    masterDelegateDict.Add(InteractionType.DeleteGroup, interactionDel);
                    detailDelegateDict.Add(InteractionType.DeleteGroup, interactionDel);
                    dict.Add(InteractionMode.Master, masterDelegateDict);
                    dict.Add(InteractionMode.Detail, detailDelegateDict);
                    break;
            }
            return dict;
        }

        /// <summary>
        /// The first dialog shows the list as Content; its callback gets the confirmation back and
        /// chains to the second stage only when Confirmed is set.
        /// </summary>
        private void FirstConfirmation<T>(InteractionRequest<IConfirmation> deleteInteraction1, InteractionRequest<IConfirmation> deleteInteraction2,
                List<T> t1, Action<T> action)
        {
            deleteInteraction1.Raise(new Confirmation { Content = t1, Title = "Do you want to delete selection ?" },
                 t3 =>
                 {
                     if (t3.Confirmed)
                     {
                         // Passing t3 forwards its Content, so the same list reaches the second
                         // stage.
                         this.SecondConfirmation<T>(deleteInteraction2, t3, action);
                     }
                     var result = t3.Confirmed ? "The user accepted." : "The user cancelled.";

                 });
        }

        /// <summary>
        /// Items are acted on only after both confirmations, once per element in list order; an
        /// empty list runs the action zero times.
        /// </summary>
        private void SecondConfirmation<T>(InteractionRequest<IConfirmation> deleteInteraction2, IConfirmation c1, Action<T> action)
        {
            var te = this.ComposeWarningTitle<T>(c1.Content);
            deleteInteraction2.Raise(new Confirmation { Content = c1.Content, Title = te },
                 (Action<IConfirmation>)delegate(IConfirmation c2)
                 {
                     if (c2.Confirmed)
                     {
                         // Content must still be a List<T>, or this cast throws inside the
                         // callback.
                         var list = (List<T>)c2.Content;
                         foreach (var item in list)
                         {
                             action.Invoke(item);
                         }
                     }

                     var result = c2.Confirmed ? "The user accepted." : "The user cancelled.";
                 });

        }




        private string ComposeWarningTitle<T>(object p)
        {
            var l = (List<T>)p;

            var sb = new StringBuilder();
            var cnt = l.Count;
            // Thirty records or fewer get the plain question, e.g. 30 gives "Are you sure you want
            // to delete 30 records ?"; 31 or more switch to the emphatic warning.
            if (cnt <= 30) sb.AppendFormat("Are you sure you want to delete {0} records ?", cnt);
            else if (cnt > 30) sb.AppendFormat("WARNING ! Are you ABSOLUTELY sure you want to delete {0} records !!?", cnt);
            return sb.ToString();
        }
    }

    /// <summary>
    /// Shows a modal selection dialog for a Test carried in the confirmation's Content and reports
    /// back through the interaction callback.
    /// </summary>
    public class NewTestDialogAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            // A parameter that is not an interaction event, or a context that is not a
            // Confirmation, is ignored and the callback is never called.
            if (args == null) return;
            var confirmation = args.Context as Confirmation;
            if (confirmation == null) return;
            // Content of any other type makes this cast throw.
            var test = (Test)confirmation.Content;
            var inheritance = test.DialogInfo.Count;

            var window = new Window();
            window.ResizeMode = ResizeMode.NoResize;
            // Height grows by 40 pixels per DialogInfo entry, e.g. 5 entries give 200; an empty
            // collection gives zero height.
            window.Height = inheritance * 40;
            window.Width = 620;

            // var dialog is View that I want to display and its viewmodel.
            var dialog = new VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.ParentSelectionDialogView();
            dialog.Initialize<Sample, Test>(test);
            window.Content = dialog;

            var vm = (GraphicsModuleProject.Wpf.CustomizableDialog.DialogViewModel)dialog.DataContext;
                // The view model records its result on this confirmation, which the requester's
                // callback then reads.
                vm.Notification = confirmation;
            // this is crucial, as it sends the result back, thanks to the view model interface
            vm.FinishInteraction = () => window.Close();

            // another important step, invoking the callback
            EventHandler closeHandler = null;
            closeHandler = (sender, e) =>
            {
                // Unsubscribing first means the callback runs once for this window.
                window.Closed -= closeHandler;
                args.Callback();
            };
            window.Closed += closeHandler;

            // ShowDialog blocks until the window closes, so Invoke returns only after the callback
            // has run.
            window.ShowDialog();
        }
    }

    /// <summary>
    /// A custom interaction action, which invokes the dialog
    /// </summary>
    public class SampleInputDialogAction : TriggerAction<FrameworkElement>
    {
        /// <summary>
        /// Works like NewTestDialogAction but expects a Sample in Content and starts the view with
        /// the type arguments Animal and Sample.
        /// </summary>
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            if (args == null) return;
            var confirmation = args.Context as Confirmation;
            if (confirmation == null) return;
            var sample = (Sample)confirmation.Content;
            var inheritance = sample.DialogInfo.Count;

            var window = new Window();
            window.ResizeMode = ResizeMode.NoResize;
            // Same sizing rule: 40 pixels per DialogInfo entry, fixed width of 620.
            window.Height = inheritance * 40;
            window.Width = 620;

            // var dialog is View that I want to display and its viewmodel.
            var dialog = new VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.ParentSelectionDialogView();
            dialog.Initialize<Animal, Sample>(sample);
            window.Content = dialog;

            var vm = (GraphicsModuleProject.Wpf.CustomizableDialog.DialogViewModel)dialog.DataContext;
            vm.Notification = confirmation;
            // this is crucial, as it sends the result back, thanks to the view model interface
            vm.FinishInteraction = () => window.Close();

            // another important step, invoking the callback
            EventHandler closeHandler = null;
            closeHandler = (sender, e) =>
            {
                window.Closed -= closeHandler;
                // The requester's callback runs once after close and sees whatever the view model
                // set on the confirmation.
                args.Callback();
            };
            window.Closed += closeHandler;

            window.ShowDialog();
        }
    }
}
