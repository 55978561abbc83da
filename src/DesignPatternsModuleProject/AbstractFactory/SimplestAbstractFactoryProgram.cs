/*
 * Console loop for trying the abstract factory. Each line other than "q" goes to
 * Type1Building.OrderType, which parses it to a Type value and builds a Type1 with the matching
 * part factory.
 */
using System;

namespace VELRATOR.DesignPatternsModuleProject.AbstractFactory
{
    /// <summary>
    /// Application with user interface for testing.
    /// </summary>
    public static class SimplestAbstractFactoryProgram
    {
        /// <summary>
        /// Main function for testing.
        /// </summary>
        public static void Run()
        {
            bool run = true;

            while (run)
            {
                Console.WriteLine("Type \"Type1P1\" or \"Type1P2\", \"q\" for quit");
                string type = Console.ReadLine();
                if (type == "q")
                {
                    run = false;
                }
                else
                {
                    Type1Building building = new Type1Building();
                    // Null when the text fails Enum.TryParse against Type, which is
                    // case-sensitive, or parses to a value MakeType has no case for; null is
                    // printed as "Input mistake".
                    var result = building.OrderType(type);
                    if (result != null)
                        Console.WriteLine(result);
                    else
                        Console.WriteLine("Input mistake");
                }
            }
        }
    }
}
