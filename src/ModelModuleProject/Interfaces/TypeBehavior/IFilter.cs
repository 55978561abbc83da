/*
 * Object filter predicate, settable Refresh callback and a factory for another filter.
 */
using System;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IFilter
    {
        bool Filter(object obj);

        Action Refresh { get; set; }

        IFilter RegisterNewFilter();
    }
}
