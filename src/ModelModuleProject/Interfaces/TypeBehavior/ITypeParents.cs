/*
 * Two-parent link with an M side and an F side, each having its own candidate parents, chosen
 * parent, nullable database id and label.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ITypeParents<P, C>
    {
        List<P> PotentialMParents { get; }
        
        List<P> PotentialFParents { get; }
        
        P MParent { get; set; }

        P FParent { get; set; }

        int? MParentDbId { get; set; }

        int? FParentDbId { get; set; }
        
        string MLabel { get; }

        string FLabel { get; }
        }
}
