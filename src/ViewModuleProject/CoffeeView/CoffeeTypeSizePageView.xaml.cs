/*
 * Code-behind only builds the control from XAML, since InitializeComponent creates every element
 * the markup declares.
 */
using System.Windows.Controls;

namespace VELRATOR.ViewModuleProject.CoffeeView {

    public partial class CoffeeTypeSizePageView : UserControl {
        public CoffeeTypeSizePageView() {
            InitializeComponent();
        }
    }
}
