/*
 * Enum with members Class1 and Class2 for the factory-pattern code.
 */
namespace VELRATOR.DesignPatternsModuleProject.FactoryPattern
{
    public enum TypeEnum { Class1, Class2 };
}
