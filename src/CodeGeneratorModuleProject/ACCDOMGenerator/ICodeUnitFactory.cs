/*
 * CodeDOM contracts: ICodeUnitFactory hands out namespace and class unit builders, which return
 * CodeNamespace and CodeTypeDeclaration objects. ClassSchemes holds only TestScheme.
 */
using System.CodeDom;

namespace VELRATOR.CodeGeneratorModuleProject.ACCDOMGenerator
{
    public enum ClassSchemes { TestScheme }

    public interface INameSpaceUnit
    {
        CodeNamespace BuildNamespaceUnit();
    }

    public interface IClassUnit
    {
        CodeTypeDeclaration BuildClassUnit();
    }

    public interface ICodeUnitFactory
    {
        INameSpaceUnit NameSpaceUnit();
        IClassUnit ClassUnit();
    }
}
