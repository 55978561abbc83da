/*
 * The shell's view model exposes a bindable IsBusy flag. It also resolves the event aggregator
 * from the container given to it, but nothing here uses it yet.
 */
using System.Windows;
using System.Windows.Threading;
using Unity;
using Prism.Mvvm;
using Prism.Regions;
using Prism.Commands;
using Prism.Events;

using Prism.Interactivity.InteractionRequest;
using VELRATOR.ModelModuleProject.CommonModel.Config;
using VELRATOR.GraphicsModuleProject.Wpf.Controls.ConfirmationPopup;
using VELRATOR.ModelModuleProject.InventoryModel;

namespace VELRATOR.PrismModuleProject.Main
{
    public class ShellWindowViewModel : BindableBase
    {
        private IUnityContainer container;
        private IEventAggregator eventAggregator;

        public ShellWindowViewModel(IUnityContainer container)
        {
            this.container = container;
            this.eventAggregator = container.Resolve<IEventAggregator>();
        }

        private bool isBusy;
        public bool IsBusy
        {
            get
            {
                return this.isBusy;
            }
            set
            {
                // SetProperty raises PropertyChanged only when the value actually changes.
                SetProperty(ref this.isBusy, value);
            }
        }
    }
}
