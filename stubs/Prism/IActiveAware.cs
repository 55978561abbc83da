// Stand-in for Prism 6 (not served here): only the members this project calls.
using System;

namespace Prism
{
    /// <summary>
    /// Implemented by views and view models that want to know whether they are the active view
    /// of their region. Regions set IsActive when a view is activated or deactivated.
    /// </summary>
    public interface IActiveAware
    {
        bool IsActive { get; set; }

        event EventHandler IsActiveChanged;
    }
}
