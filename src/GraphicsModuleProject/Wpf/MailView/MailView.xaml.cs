/*
 * WPF user control whose constructor builds its XAML content, sets a new MailViewModel as the data
 * context, and gives ISortable's SortIndex a starting value of 50.
 */
using VELRATOR.GraphicsModuleProject.Interfaces;
using System.Windows.Controls;

namespace VELRATOR.GraphicsModuleProject.Wpf.MailView
{
    /// <summary>
    /// Interaction logic for MailView.xaml
    /// </summary>
    public partial class MailView : UserControl, ISortable
    {
        public MailView()
        {
            SortIndex = 50;
            InitializeComponent();
            // Each control instance gets its own view model.
            DataContext = new MailViewModel();
        }

        //ItemSort part
        public int SortIndex { get; set; }
    }
}
