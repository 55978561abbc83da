/*
 * Builds C# source from CodeDOM pieces through a factory method: OrderCsCode asks the subclass's
 * MakeCodeUnit for a CodeUnit by scheme name and then calls GenerateCSharpCode on it with the
 * fixed name "TestCode.cs". ClassSchemeBuilding maps the name "TestScheme" to a TestCodeUnit that
 * is given a TestClassFactory. That factory hands out the namespace part (TestNamespace, importing
 * System) and the class part (a public sealed TestClass). AFCDOMGeneratorProgram.Generate is the
 * entry point that orders the test scheme.
 */
using System.CodeDom;
using System.CodeDom.Compiler;

namespace VELRATOR.CodeGeneratorModuleProject.ACCDOMGenerator
{
    public abstract class CodeUnitBuilding
    {
        protected abstract CodeUnit MakeCodeUnit(string typeOfCodeUnit);

        public void OrderCsCode(string typeOfCodeUnit)
        {
            // The subclass decides which CodeUnit matches the name; for ClassSchemeBuilding an
            // unmatched name comes back as null.
            var codeUnit = MakeCodeUnit(typeOfCodeUnit);
            // The file name is fixed, so every order passes the same "TestCode.cs" whatever scheme
            // was requested.
            codeUnit.GenerateCSharpCode("TestCode.cs");
        }
    }

    //Scheme CodeUnit Here
    public class TestNamespace : INameSpaceUnit
    {
        public CodeNamespace BuildNamespaceUnit()
        {
            var codeNamespace = new CodeNamespace("TestNamespace");
            {
                // Adds the "using System;" import to the generated namespace.
                codeNamespace.Imports.Add(new CodeNamespaceImport("System"));
                return codeNamespace;
            }
        }
    }

    public class TestClass : IClassUnit
    {
        public CodeTypeDeclaration BuildClassUnit()
        {
            var codeClass = new CodeTypeDeclaration("TestClass");
            codeClass.IsClass = true;
            // The flags are OR-ed together, so the generated class is declared both public and
            // sealed.
            codeClass.TypeAttributes = System.Reflection.TypeAttributes.Sealed | System.Reflection.TypeAttributes.Public;
            return codeClass;
        }
    }
    public class TestClassFactory : ICodeUnitFactory
    {
        public INameSpaceUnit NameSpaceUnit()
        {
            return new TestNamespace();
        }
        public IClassUnit ClassUnit()
        {
            return new TestClass();
        }
    }
    public class TestCodeUnit : CodeUnit
    {
        public TestCodeUnit(TestClassFactory factory) : base(factory)
        {
        }
    }

    public class ClassSchemeBuilding : CodeUnitBuilding
    {
        protected override CodeUnit MakeCodeUnit(string typeOfCodeUnit)
        {
            // Stays null unless a case below matches, and that null is what the caller receives.
            CodeUnit result = null;
            switch (typeOfCodeUnit)//we have got a scheme (TestScheme from ClassSchemes)
            {
                case "TestScheme":
                    {
                        result = new TestCodeUnit(new TestClassFactory());
                        result.Name = "Test class scheme CodeUnit";
                        break;
                    }
            }

            return result;
        }
    }

    public static class AFCDOMGeneratorProgram
    {
        //create the building object and order it
        //to build some particular code unit

        public static void Generate()
        {
            CodeUnitBuilding building = new ClassSchemeBuilding();
            // Relies on ToString producing the text "TestScheme" so that it matches the case label
            // in ClassSchemeBuilding.MakeCodeUnit.
            building.OrderCsCode((ClassSchemes.TestScheme).ToString()); //building code
        }
    }
}
