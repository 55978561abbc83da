using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard.Views
{
    /// <summary>
    /// Turns a wizard step (a CompleteStep) into a new view of its ViewType over its ViewModel.
    /// </summary>
    public class StepViewConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == null)
            {
                return null;
            }
            dynamic step = value;
            var view = (FrameworkElement)Activator.CreateInstance((Type)step.ViewType);
            view.DataContext = step.ViewModel;
            return view;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
