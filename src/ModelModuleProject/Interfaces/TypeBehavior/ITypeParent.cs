/*
 * Single-parent link: candidate parents, the chosen parent, its nullable database id and a display
 * label.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ITypeParent<P, C>
    {
        List<P> PotentialParents { get; }

        P Parent { get; set; }

        int? ParentDbId { get; set; }

        string ParentLabel { get; }
    }
}
