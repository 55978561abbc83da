/*
 * Builds a CodeDOM compile unit from a namespace and a class made by builders from the injected
 * factory, and writes it out as C# source. GenerateCSharpCode runs make first, which places the
 * built class inside the built namespace and adds that namespace to the unit created in the
 * constructor.
 */
using System.CodeDom;
using System.CodeDom.Compiler;
using System.IO;

namespace VELRATOR.CodeGeneratorModuleProject.ACCDOMGenerator
{
    public abstract class CodeUnit
    {
        ICodeUnitFactory factory;
        CodeCompileUnit targetUnit;
        INameSpaceUnit namespaceUnit;
        IClassUnit classUnit;
        string name;
        public CodeUnit(ICodeUnitFactory factory)
        {
            this.targetUnit = new CodeCompileUnit();
            this.factory = factory;
        }
        public string Name
        {
            get { return name; }
            set { name = value; }
        }
        protected void make()
        {
            this.namespaceUnit = this.factory.NameSpaceUnit();
            this.classUnit = this.factory.ClassUnit();
            CodeNamespace nsp = this.namespaceUnit.BuildNamespaceUnit();
            CodeTypeDeclaration cls = this.classUnit.BuildClassUnit();
            nsp.Types.Add(cls);
            targetUnit.Namespaces.Add(nsp);
    }
    public void GenerateCSharpCode(string fileName)
    {
        make();
        CodeDomProvider cdp = CodeDomProvider.CreateProvider("CSharp");
        CodeGeneratorOptions cgo = new CodeGeneratorOptions();
        // "C" bracing puts each opening brace on a line of its own.
        cgo.BracingStyle = "C";
        using (TextWriter tw = new StreamWriter(fileName))
        {
            cdp.GenerateCodeFromCompileUnit(targetUnit, tw, cgo);
        }
    }
}
}
