using System.ComponentModel;

namespace VELRATOR.ModelModuleProject.CommonModel.MVVM
{
    /// <summary>
    /// Base of the services that views bind to: raises PropertyChanging before a value is replaced
    /// and PropertyChanged after.
    /// </summary>
    public abstract class ViewModelAbstract : INotifyPropertyChanged, INotifyPropertyChanging
    {
        public event PropertyChangedEventHandler PropertyChanged;
        public event PropertyChangingEventHandler PropertyChanging;

        protected void OnPropertyChanged(string propertyName)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        protected void RaisePropertyChangingEvent(string propertyName)
        {
            PropertyChanging?.Invoke(this, new PropertyChangingEventArgs(propertyName));
        }
    }
}
