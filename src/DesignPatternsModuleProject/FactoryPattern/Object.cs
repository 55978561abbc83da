using System;

namespace VELRATOR.DesignPatternsModuleProject.FactoryPattern
{
    /// <summary>
    /// Main class for objects module for creation.
    /// </summary>
    public abstract class BaseClass
    {
        public int Value { get; set; }

        /// <summary>
        /// Function that is testing object.
        /// </summary>
        public void Func()
        {
            // Prints the value set by the derived class constructor, 100 for Class1 or 1000 for
            // Class2.
            Console.WriteLine("Value = {0}", Value);
        }
    }

    /// <summary>
    /// Class used in factory.
    /// </summary>
    public class Class1 : BaseClass
    {
        public Class1()
        {
            Value = 100;
        }
    }

    /// <summary>
    /// Class used in factory.
    /// </summary>
    public class Class2 : BaseClass
    {
        public Class2()
        {
            Value = 1000;
        }
    }
}
