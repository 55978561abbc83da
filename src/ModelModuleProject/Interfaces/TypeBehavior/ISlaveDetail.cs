/*
 * Exposes read-only Slave and Detail lists, each of its own type.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ISlaveDetail<S, D>
    {
        List<S> Slave { get; }
        List<D> Detail { get; }
    }
}
