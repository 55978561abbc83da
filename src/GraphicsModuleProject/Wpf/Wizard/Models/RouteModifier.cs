using System;
using System.Collections.Generic;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard.Models
{
    /// <summary>
    /// Returned by a step's OnNext: the pages (by view type) to drop from and to put back on the
    /// route ahead.
    /// </summary>
    public class RouteModifier
    {
        public List<Type> ExcludeViewTypes { get; set; }
        public List<Type> IncludeViewTypes { get; set; }
    }
}
