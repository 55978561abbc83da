/*
 * Hosts a CustomizableInputView built for a given item and sets a DialogViewModel as data context.
 * Initialize must be called after construction: it creates the input view, initializes it with the
 * item, adds it to DialogRoot, then sets the data context.
 */
using System.Windows.Automation;
using System.Windows.Controls;
using Unity;
using VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.CustomizableDialog.MandatoryInterfaces
{
    /// <summary>
    /// Interaction logic for CustomizableDialog.xaml
    /// </summary>
    public partial class CustomizableDialog : UserControl
    {
        #region Constructor

        public CustomizableDialog()
        {
            InitializeComponent();
        }

        #endregion

        #region Methods ==> Initialize View

        /// <summary>
        /// Assmbelles GUI elements
        /// </summary>
        public void Initialize<T>(T item) where T : IDialogBuilder, ITypeCommands, new()
        {
            IDialogBuilder idb = (IDialogBuilder) item;

            // A null item adds no input view, but the data context is still set.
            if (idb != null)
            {
                var TypeView = new CustomizableInputView();
                TypeView.Initialization<T>(item);
                
                DialogRoot.Children.Add(TypeView);
            }

            this.DataContext = new DialogViewModel();
        }

        #endregion
    }
}
