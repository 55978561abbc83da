/*
 * Runs the same Director steps on two different builders, then prints both products, "Part X Part
 * Y" and "Part A Part B".
 */
using System;

namespace VELRATOR.DesignPatternsModuleProject.BuilderPattern
{
    /// <summary>
    /// Simple application with user interface for builder class testing.
    /// </summary>
    public static class SimplestBuilderProgram
    {
        public static void Run()
        {
            Director d = new Director();
            ObjectBuilder1 b1 = new ObjectBuilder1();
            ObjectBuilder2 b2 = new ObjectBuilder2();
            // Construct must run before Product is read, or both parts stay null.
            d.Construct(b1);
            d.Construct(b2);
            Console.WriteLine(b1.Product);
            Console.WriteLine(b2.Product);
            Console.ReadLine();
        }
    }
}
