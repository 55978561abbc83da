/*
 * Code-behind for the duplicate-handling wizard page. Each time the control loads, it asks its
 * view model to look up duplicates. When its active state changes, it passes the new value on to
 * the view model if that model also tracks activity.
 */
namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Wizard.Pages
{
    using System;
    using System.Windows;
    using System.Windows.Controls;

    using Prism;

    /// <summary>
    /// Interaction logic for Step1DuplicatesView.xaml
    /// </summary>
    public partial class Step1DuplicatesView : UserControl, IActiveAware
    {
        #region Constructor(s)

        public Step1DuplicatesView()
        {
            this.InitializeComponent();

            // Loaded can fire again whenever the control re-enters the visual tree, so the
            // duplicate query reruns each time the page is shown.
            this.Loaded += this.OnFocus;
            this.Unloaded += this.OnLostFocus;
        }

        #endregion

        #region Methods

        private void OnFocus(object sender, System.Windows.RoutedEventArgs e)
        {
            // The DataContext must already be a Step1DuplicatesViewModel when the control loads;
            // the direct cast throws for any other type.
            Step1DuplicatesViewModel vModel = (Step1DuplicatesViewModel)this.DataContext;
            vModel.SelectDuplicates();
        }

        private void OnLostFocus(object sender, System.Windows.RoutedEventArgs e)
        {
        }
        #endregion

        #region IActiveAware interface and it's methods

        private bool _IsActive;

        public bool IsActive
        {
            get
            {
                return _IsActive;
            }
            set
            {
                // Only a real change is forwarded, so setting the same value twice leaves the view
                // model alone; a DataContext that is not IActiveAware is never touched.
                if (!(_IsActive == value))
                {
                    this._IsActive = value;

                    IActiveAware activeViewModel = this.DataContext as IActiveAware;
                    if (activeViewModel != null)
                    {
                        activeViewModel.IsActive = value;
                    }
                }
            }
        }

        public event EventHandler IsActiveChanged = delegate {};

        #endregion
    }
}
