/*
 * Supplies a fixed test entity, a random one and a family list.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ITestEntity<T>
    {
        T TestEntity { get; }
        T RandomEntity { get; }
        List<T> Family { get; }
        }
}
