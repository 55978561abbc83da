using System;
using System.Collections;
using System.Linq;
using System.Windows;
using System.Windows.Interactivity;
using Prism.Interactivity.InteractionRequest;

namespace VELRATOR.ModelModuleProject.CommonModel
{
    /// <summary>
    /// Asks the raised confirmation's Title as a yes/no question, showing the record in Content,
    /// stores the answer in Confirmed and then runs the request's callback.
    /// </summary>
    public class ConfirmationDialogAction : TriggerAction<FrameworkElement>
    {
        protected override void Invoke(object parameter)
        {
            var args = parameter as InteractionRequestedEventArgs;
            var confirmation = args?.Context as IConfirmation;
            if (confirmation == null)
                return;

            confirmation.Confirmed = MessageBox.Show(Message(confirmation), confirmation.Title,
                MessageBoxButton.YesNo, MessageBoxImage.Question) == MessageBoxResult.Yes;
            args.Callback?.Invoke();
        }

        protected virtual string Message(IConfirmation confirmation)
        {
            return confirmation.Title + Environment.NewLine + confirmation.Content;
        }
    }

    /// <summary>
    /// For a selection: Content is the list of records, one per line under the question.
    /// </summary>
    public class ConfirmationDialogListAction : ConfirmationDialogAction
    {
        protected override string Message(IConfirmation confirmation)
        {
            var items = ((IEnumerable)confirmation.Content).Cast<object>();
            return confirmation.Title + Environment.NewLine + string.Join(Environment.NewLine, items);
        }
    }

    /// <summary>
    /// The question alone, e.g. the second "Are you sure you want to delete N records ?".
    /// </summary>
    public class ConfirmationDialogOnlyTitleAction : ConfirmationDialogAction
    {
        protected override string Message(IConfirmation confirmation)
        {
            return confirmation.Title;
        }
    }
}
