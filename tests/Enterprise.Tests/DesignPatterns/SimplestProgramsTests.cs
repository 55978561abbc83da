/*
 * Runs each sample console program with scripted input through ConsoleRun and compares what it
 * printed. Program maps a test's name to that program's Run method. The theory splits the output
 * into non-empty lines and drops the prompts, while the Observer test searches the raw output for
 * whole multi-line passages.
 */
using System;
using System.Linq;
using Enterprise.Tests.Algorithms;
using VELRATOR.DesignPatternsModuleProject.AbstractFactory;
using VELRATOR.DesignPatternsModuleProject.BuilderPattern;
using VELRATOR.DesignPatternsModuleProject.FactoryPattern;
using VELRATOR.DesignPatternsModuleProject.ObserverPattern;
using VELRATOR.DesignPatternsModuleProject.StatePattern;
using Xunit;

namespace Enterprise.Tests.DesignPatterns
{
    [Collection("Console")]
    public class SimplestProgramsTests
    {
        /// <summary>
        /// Output is split and matched on the platform newline so the expectations hold on Windows
        /// and Linux.
        /// </summary>
        static readonly string NL = Environment.NewLine;

        /// <summary>
        /// Any name other than the four listed runs the State program.
        /// </summary>
        static Action Program(string name)
        {
            switch (name)
            {
                case "Factory": return SimplestFactoryProgram.Run;
                case "AbstractFactory": return SimplestAbstractFactoryProgram.Run;
                case "Builder": return SimplestBuilderProgram.Run;
                case "Observer": return SimplestObserverProgram.Run;
                default: return SimplestStateProgram.Run;
            }
        }

        /// <summary>
        /// Each program reads commands until "q" and prints what its pattern made; the prompts
        /// (the lines naming "q") and blank lines are left out of the comparison.
        /// </summary>
        [Theory]
        [InlineData("Factory", "Class2\nClass1\nclass1\n7\nq\n", "Value = 1000|Value = 100|Input mistake")]
        [InlineData("AbstractFactory", "Type1P2\nType1P1\nType3\n5\nq\n", "Type1P2 has part Part2|Type1P1 has part Part1|Input mistake|Input mistake")]
        [InlineData("Builder", "\n", "Part X Part Y|Part A Part B")]
        [InlineData("State", "\n\n\nq\n", "State1|State2|State1")]
        public void Program_answers_each_command(string name, string input, string expected)
        {
            // Worked example: for State, three Enters and then "q" leave the lines State1, State2,
            // State1 once empty lines and the quoted-"q" prompts are gone.
            string[] answers = ConsoleRun.With(input, Program(name))
                .Split(new[] { NL }, StringSplitOptions.RemoveEmptyEntries)
                .Where(line => !line.Contains("\"q\"")).ToArray();

            Assert.Equal(expected.Split('|'), answers);
        }

        [Fact]
        public void Observer_program_replays_history_and_stops_sending_after_unsubscribe()
        {
            string output = ConsoleRun.With("\nq\n", Program("Observer"));

            // Observer1 gets KV-1 replayed on subscribing, then M4; only Observer2 gets Cromwell
            // and the close.
            Assert.Contains("Information from Observer1" + NL + NL + "KV-1" + NL + "M4" + NL, output);
            Assert.Contains("Observer1 unsubscribed" + NL + NL + "Information from Observer2" + NL + NL + "KV-1" + NL + "M4" + NL + "Cromwell" + NL + NL + "Observer2 closed", output);
            Assert.DoesNotContain("Observer1 closed", output);
        }
    }
}
