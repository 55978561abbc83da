using System.Collections.ObjectModel;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models
{
    /// <summary>
    /// The options of a routing step under one heading.
    /// </summary>
    public class RouteOptionGroupViewModel<T>
    {
        public RouteOptionGroupViewModel(string displayName)
        {
            DisplayName = displayName;
        }

        public string DisplayName { get; }

        public ReadOnlyCollection<RouteOptionViewModel<T>> OptionModels { get; set; }
    }
}
