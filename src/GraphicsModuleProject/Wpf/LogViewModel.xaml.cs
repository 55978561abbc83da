/*
 * Holds the log model service and a title for the log views. Each view calls Initialize with its
 * own title before assigning the view model as DataContext.
 */
using Unity;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.Interfaces.Service;
using Prism.Events;
using Prism.Mvvm;
using System.Windows.Controls;
using C=VELRATOR.ModelModuleProject.CommonModel.DbData;
namespace VELRATOR.GraphicsModuleProject.Wpf
{
    public class LogViewModel : BindableBase
    {
        private ILogModelService logModelService;

        public ILogModelService LogModelService
        {
            get
            {
                return logModelService;
            }
            set
            {
                // Prism's SetProperty stores the value and raises PropertyChanged only when the
                // new service differs from the current one.
                SetProperty(ref logModelService, value);
            }
        }

        public string Title
        {
            get { return title; }
            // This setter raises no notification, so a title changed after binding will not
            // refresh the view.
            set { title = value; }
        }

        private string title = null;

        public LogViewModel(IUnityContainer container, ILogModelService logModelService)
        {
            // The field is assigned directly, so no PropertyChanged event is raised during
            // construction.
            this.logModelService = logModelService;
        }

        public void Initialize(string title)
        {
            Title = title;
        }
    }
}
