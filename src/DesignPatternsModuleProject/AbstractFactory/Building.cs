using System;

namespace VELRATOR.DesignPatternsModuleProject.AbstractFactory
{
    /// <summary>
    /// Selection of switched object, it's creation by factories.
    /// </summary>
    public class Part1 : IPart
    {
        public string Name { get { return "Part1"; } }
    }

    /// <summary>
    /// Selection of switched object, it's creation by factories.
    /// </summary>
    public class Part2 : IPart
    {
        public string Name { get { return "Part2"; } }
    }

    /// <summary>
    /// 1 type, 1 part factory.
    /// </summary>
    public class Type1P1Factory : ITypeFactory
    {
        public IPart AddPart()
        {
            return new Part1();
        }
    }

    /// <summary>
    /// 1 type, 2 part factory.
    /// </summary>
    public class Type1P2Factory : ITypeFactory
    {
        public IPart AddPart()
        {
            return new Part2();
        }
    }

    /// <summary>
    /// 1 type class.
    /// </summary>
    public class Type1 : AType
    {
        public Type1(ITypeFactory factory) : base(factory) { }
    }

    /// <summary>
    /// 1 type builder.
    /// </summary>
    public class Type1Building : ATypeBuilding
    {
        /// <summary>
        /// Each case picks the factory that decides which part the Type1 gets; both cases share the
        /// Type1 class.
        /// </summary>
        protected override AType MakeType(Type type)
        {
            AType newType = null;
            ITypeFactory factory;

            switch (type)
            {
                case Type.Type1P1:
                    factory = new Type1P1Factory();
                    newType = new Type1(factory);
                    // MakeType must run after construction so the factory supplies the part before
                    // the object is returned.
                    newType.MakeType();
                    // Name is set after MakeType, so any name assigned inside it is overwritten
                    // here.
                    newType.Name = "Type1P1";
                    break;
                case Type.Type1P2:
                    factory = new Type1P2Factory();
                    newType = new Type1(factory);
                    newType.MakeType();
                    newType.Name = "Type1P2";
                    break;
            }
            // Stays null for values with no case, such as numeric input outside the members, which
            // the caller reports as an input mistake.
            return newType;
        }
    }
}
