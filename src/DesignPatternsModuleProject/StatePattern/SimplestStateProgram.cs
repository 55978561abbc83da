/*
 * Console loop that calls Context.Func once per Enter until "q" is typed. One Context is created
 * before the loop and reused, so whatever it holds persists between presses.
 */
using System;

namespace VELRATOR.DesignPatternsModuleProject.StatePattern
{
    public static class SimplestStateProgram
    {
        public static void Run()
        {
            Context context = new Context();
            bool run = true;

            while (run)
            {
                Console.WriteLine("Press Enter to switch state, or \"q\" and Enter to quit");
                string input = Console.ReadLine();
                if (input == "q")
                {
                    run = false;
                }
                else
                {
                    context.Func();
                }
            }
        }
    }
}
