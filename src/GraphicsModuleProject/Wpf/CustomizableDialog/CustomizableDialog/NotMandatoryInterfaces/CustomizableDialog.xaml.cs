/*
 * Hosts a CustomizableInputView generic over an item type and three further type parameters, and
 * gives the dialog a DialogViewModel whose SaveOnEnter comes from the caller, true by default. One
 * Initialize overload must be called after construction; the two differ only in whether a Unity
 * container is passed to the view's initialization.
 */
using System.Windows.Controls;
using Unity;
using VELRATOR.GraphicsModuleProject.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces.ListOfListCtrls;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;


namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableDialog.CustomizableDialog.NotMandatoryInterfaces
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
        public void Initialize<T, I1, I2, I3>(IUnityContainer container, T item, DialogType dialogType, bool saveOnEnter = true)
        {
            

            // Each call adds another input view to DialogRoot, so calling Initialize twice shows
            // two views.
            var TypeView = new CustomizableInputView();
            TypeView.Initialization<T, I1, I2, I3>(item, dialogType, container);
            DialogRoot.Children.Add(TypeView);


            // A new view model replaces any earlier data context on each call.
            DialogViewModel dialogViewModel = new DialogViewModel();

            dialogViewModel.SaveOnEnter = saveOnEnter; 
            this.DataContext = dialogViewModel;

        }

        /// <summary>
        /// Same steps as the overload above, without passing a container to the input view.
        /// </summary>
        public void Initialize<T, I1, I2, I3>(T item, DialogType dialogType, bool saveOnEnter = true)
        {
            var TypeView = new CustomizableInputView();
            TypeView.Initialization<T, I1, I2, I3>(item, dialogType);
            DialogRoot.Children.Add(TypeView);

            DialogViewModel dialogViewModel = new DialogViewModel();

            dialogViewModel.SaveOnEnter = saveOnEnter;
            this.DataContext = dialogViewModel;
        }
        #endregion
    }
}
