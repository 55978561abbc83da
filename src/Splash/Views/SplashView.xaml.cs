/*
 * The splash window. Its view model comes in through the constructor and becomes its DataContext.
 */
using System.Windows;
using Splash.ViewModels;

namespace Splash.Views
{
    public partial class SplashView : Window
    {
        public SplashView(SplashViewModel viewModel)
        {
            InitializeComponent();
            DataContext = viewModel;
        }
    }
}
