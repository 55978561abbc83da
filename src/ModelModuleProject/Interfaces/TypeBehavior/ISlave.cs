/*
 * Exposes a read-only Slave list of items.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ISlave<S>
    {
        List<S> Slave { get; }
    }
}
