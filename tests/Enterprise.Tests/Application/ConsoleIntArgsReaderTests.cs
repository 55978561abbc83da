using System;
using Enterprise.Tests.Algorithms;
using VELRATOR.ApplicationModuleProject.ConsoleApp;
using Xunit;

namespace Enterprise.Tests.Application
{
    [Collection("Console")]
    public class ConsoleIntArgsReaderTests
    {
        /// <summary>
        /// Lines that give too few or too many numbers, or a part that is no integer (or -1, the
        /// parse-failure value), are refused and asked again.
        /// </summary>
        [Theory]
        [InlineData(" 4, 0 ,2,\n", "4,0,2", "")]
        [InlineData("1,2,3,4\n\n3\n", "3", "Wrong number of arguments. Try again.|Cannot parse argument as integer. Try again.")]
        [InlineData("x,1\n-1\n7,8\n", "7,8", "Cannot parse argument as integer. Try again.|Cannot parse argument as integer. Try again.")]
        public void AquireIntArgs_asks_until_the_line_holds_1_to_3_integers(string input, string expected, string complaints)
        {
            int[] result = null;
            string output = ConsoleRun.With(input, () => result = new ConsoleIntArgsReader().AquireIntArgs(3, "menu"));

            Assert.Equal(expected, string.Join(",", result));
            Assert.Equal(complaints, output.Replace("menu" + Environment.NewLine, "").Replace(Environment.NewLine, "|").TrimEnd('|'));
        }
    }
}
