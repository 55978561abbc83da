using System;
using System.Collections.ObjectModel;
using System.Linq;
using VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    /// <summary>
    /// The choices of a coffee wizard page: one option per value of the enum E.
    /// </summary>
    public static class CoffeeOptions
    {
        public static ReadOnlyCollection<RouteOptionViewModel<E>> Of<E>()
        {
            return Enum.GetValues(typeof(E)).Cast<E>().Select(v => new RouteOptionViewModel<E>(v)).ToList().AsReadOnly();
        }
    }
}
