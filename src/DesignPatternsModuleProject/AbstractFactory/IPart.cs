/*
 * Abstract-factory part contract exposing only a read-only Name.
 */
namespace VELRATOR.DesignPatternsModuleProject.AbstractFactory
{
    public interface IPart
    {
        string Name { get; }
    }
}
