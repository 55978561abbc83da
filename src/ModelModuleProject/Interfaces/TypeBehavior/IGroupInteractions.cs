/*
 * Maps each interaction mode, then interaction type, to an InteractionInfo2<T> through two nested
 * dictionaries.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IGroupInteractions <T>
    {
        Dictionary<InteractionMode, Dictionary<InteractionType, InteractionInfo2<T>>> GroupInteractions { get; }
    }
}
