/*
 * Maps interaction mode, then interaction type, to the InteractionInfo<T> for that action.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IInteractions<T> 
    {
        Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo<T>>> Interactions { get; }
    }
}
