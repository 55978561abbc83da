/*
 * Each Enter replays a fixed scenario on one shared Subject: an update before anyone subscribes,
 * two subscriptions, one unsubscribe, then Close.
 */
using System;

namespace VELRATOR.DesignPatternsModuleProject.ObserverPattern
{
    /// <summary>
    /// Application that main simple system for testing observer pattern function - wait to messages and print them.
    /// </summary>
    public static class SimplestObserverProgram
    {
        public static void Run()
        {
            Subject subject = new Subject();
            Observer observer1 = new Observer("Observer1");
            Observer observer2 = new Observer("Observer2");
            bool run = true;

            while (run)
            {
                Console.WriteLine("Press Enter to test observer, or \"q\" and Enter to quit");
                string input = Console.ReadLine();
                if (input == "q")
                {
                    run = false;
                }
                else
                {
                    Console.WriteLine("Tanks: ");
                    // With no observers yet, the Subject still stores KV-1, so each later
                    // Subscribe replays it first.
                    subject.Update("KV-1");
                    observer1.Subscribe(subject);
                    observer2.Subscribe(subject);
                    subject.Update("M4");
                    observer1.Unsubscribe();
                    subject.Update("Cromwell");
                    // Close calls OnCompleted only on Observer2, then empties the Subject's
                    // records and observers, so the next round starts from nothing.
                    subject.Close();
                }
            }
        }
    }
}
