/*
 * Exposes the list of CommandInput entries for a type.
 */
using System.Collections.Generic;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface ITypeCommands
    {
        List<CommandInput> Commands { get; }
    }
}
