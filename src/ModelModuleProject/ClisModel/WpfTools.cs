using System.Threading.Tasks;
using System.Windows;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// A message box that can be awaited (Sample.IsNewDataStep2Async).
    /// </summary>
    public static class WpfTools
    {
        public static CustomMessageBox CreateCustomMessageBox(string message, string caption, MessageBoxButton buttons)
        {
            return new CustomMessageBox { Message = message, Caption = caption, Buttons = buttons };
        }
    }

    public class CustomMessageBox
    {
        public string Message { get; set; }
        public string Caption { get; set; }
        public MessageBoxButton Buttons { get; set; }

        /// <summary>
        /// Shows the box on the UI thread and completes with the button the user pressed.
        /// </summary>
        public Task<MessageBoxResult> ShowMessageBoxInTaskAsync()
        {
            return Application.Current.Dispatcher.InvokeAsync(() => MessageBox.Show(Message, Caption, Buttons)).Task;
        }
    }
}
