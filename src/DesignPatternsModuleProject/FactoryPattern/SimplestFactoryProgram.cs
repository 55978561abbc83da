/*
 * Console loop for trying the simple factory. Each line other than "q" is parsed to TypeEnum and
 * passed to Factroy.CreateObject, and the returned object prints its Value: 100 for Class1, 1000
 * for Class2.
 */
using System;

namespace VELRATOR.DesignPatternsModuleProject.FactoryPattern
{
    /// <summary>
    /// Application with user interface for testing.
    /// </summary>
    public static class SimplestFactoryProgram
    {
        /// <summary>
        /// Main function for testing.
        /// </summary>
        public static void Run()
        {
            bool run = true;

            while (run)
            {
                Console.WriteLine("Type \"Class1\" or \"Class2\", \"q\" for quit");
                string input = Console.ReadLine();
                if (input == "q")
                {
                    run = false;
                }
                else
                {
                    TypeEnum type;
                    // Parsing is case-sensitive, so "class1" fails and prints "Input mistake".
                    if (Enum.TryParse(input, out type))
                    {
                        var factory = new Factroy();
                        BaseClass obj = factory.CreateObject(type);
                        // A parsed value with no case in CreateObject returns null and prints
                        // nothing, unlike a failed parse.
                        if (obj != null)
                            obj.Func();
                    }
                    else
                        Console.WriteLine("Input mistake");
                }
            }
        }
    }
}
