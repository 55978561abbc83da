using System.Collections.ObjectModel;
using Prism.Mvvm;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models
{
    /// <summary>
    /// One choice of a routing step, e.g. an enum value; the step reads the selected one's value
    /// in OnNext. Selecting raises PropertyChanged, so the step can update the Messages shown.
    /// </summary>
    public class RouteOptionViewModel<T> : BindableBase, IRouteOption
    {
        private readonly T value;
        private bool isSelected;

        public RouteOptionViewModel(T value)
        {
            this.value = value;
        }

        public bool IsSelected
        {
            get { return isSelected; }
            set { SetProperty(ref isSelected, value); }
        }

        public string DisplayName
        {
            get { return value.ToString(); }
        }

        public ObservableCollection<string> Messages { get; } = new ObservableCollection<string>();

        public T GetValue()
        {
            return value;
        }
    }
}
