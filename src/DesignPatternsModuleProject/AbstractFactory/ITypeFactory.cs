/*
 * Factory contract whose single AddPart method returns an IPart.
 */
namespace VELRATOR.DesignPatternsModuleProject.AbstractFactory
{
    public interface ITypeFactory
    {
        IPart AddPart();
    }
}
