/*
 * Code-behind for a user control with no logic of its own; the constructor only loads the XAML
 * layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf.CustomizableInput.MultipleControlTypes.NotMandatoryInterfaces.ListOfListCtrls
{
    /// <summary>
    /// Interaction logic for PageScheme.xaml
    /// </summary>
    public partial class PageScheme : UserControl
    {
        public PageScheme()
        {
            this.InitializeComponent();
        }
    }
}
