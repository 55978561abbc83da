/*
 * Exposes one CommandInput for each CommandType, Save or Cancel.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ITypeCommands2
    {
        Dictionary<CommandType, CommandInput> Commands { get; }
       
    }
}
