/*
 * Wizard host control. The constructor builds a wizard view for the given WizardType through
 * WizardCreatorFactory, places it in wizardHost and exposes its view model as WizardVM.
 * Finish_Click then reads the business object behind the hosted view, runs the finish step that
 * fits its type and calls the close callback.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Interfaces;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Views;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.ClisModel.ClisWizardModel;
using VELRATOR.ModelModuleProject.ClisWizardModel.Dictionaries;

using Unity;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    /// <summary>
    /// Interaction logic for MainControl.xaml
    /// </summary>
    public partial class MainControl : UserControl, INotifyPropertyChanged
    {
        public static readonly DependencyProperty WizardVMProperty =
            DependencyProperty.Register("WizardVM", typeof(IWizardViewModel), typeof(MainControl));
        public IWizardViewModel WizardVM { get { return (IWizardViewModel)GetValue(WizardVMProperty); } set { SetValue(WizardVMProperty, value); } }

        public event PropertyChangedEventHandler PropertyChanged;

        private Action close;
        protected IUnityContainer container;
        private readonly WizardView WizardView;

        public MainControl(WizardType type, Action close, IUnityContainer container)
        {
            InitializeComponent();
            // DataContext is the control itself, so its markup can bind to WizardVM.
            DataContext = this;
            this.close = close;
            this.container = container;
            WizardCreatorFactory creator = new WizardCreatorFactory(container);
            WizardView = creator.CreateWizard(type);
            HostWizard();
        }

        private void HostWizard()
        {
            // Clearing first keeps the new view at index 0, where Finish_Click looks for it.
            wizardHost.Children.Clear();
            wizardHost.Children.Add(WizardView);
            // If the view's DataContext is not an IWizardViewModel, WizardVM becomes null and
            // Finish_Click only shows a message.
            FirePropsChanged(WizardView.DataContext as IWizardViewModel);
        }

        private void FirePropsChanged(IWizardViewModel wizardViewModel)
        {
            WizardVM = wizardViewModel;
            // WizardVM is a dependency property, and PropertyChanged is raised as well for
            // listeners of INotifyPropertyChanged.
            OnPropertyChanged(nameof(WizardVM));
        }

        private void Finish_Click(object sender, RoutedEventArgs e)
        {
            if (WizardVM == null)
            {
                MessageBox.Show("OK, the enabling of this button is not really working unless a wizard is created");
                return;
            }
            // This is resolved at run time: if the hosted view's DataContext has no BusinessObject
            // member, this line throws a binder exception.
            dynamic selectedItem = ((dynamic)wizardHost.Children[0]).DataContext.BusinessObject;
            // ExportOnImport1 runs only at import step 1 of an import wizard (the other wizards'
            // business objects have no ImportStep); the dictionaries wizard saves the races and
            // breeders entered; the close callback runs either way, if one was given.
            if (selectedItem is ClisWizardModel && ((dynamic)selectedItem.ImportStep) == 1)
            {
                selectedItem.ExportOnImport1();
            }
            (selectedItem as DictionariesModel)?.SaveToDb();
            close?.Invoke();
        }

        protected void OnPropertyChanged(string name)
        {
            // Copying the handler first means that a subscriber removed after the null check
            // cannot cause a call on null.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(name));
            }
        }
    }
}
