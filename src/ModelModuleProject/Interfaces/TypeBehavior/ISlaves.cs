/*
 * Returns the slave items as a list through a method.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ISlaves<S>
    {
        List<S> Slaves();
    }
}
