/*
 * Contract exposing the Type of the view for a wizard item.
 */
using System;

namespace VELRATOR.GraphicsModuleProject.Wpf.Wizard
{
    public interface IProvideViewType
    {
        Type ViewType { get; }
    }
}
