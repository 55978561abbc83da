/*
 * Runs a sort or search delegate on sample data and prints the results to the console. SortTester
 * prints the same generated array before and after the call, so the sort must rearrange that array
 * in place. SearchTester passes an ascending array and searches for 3, which suits ordered
 * searches such as BinarySearch.
 */
using System;

namespace VELRATOR.AlgorithmModuleProject
{
    public static class AlgorithmsTester
    {
        public static void SortTester(string algorithmName, Action<Int32[]> algorithm)
        {
            var input = Tool<Int32>.GenArray(10, -100, 100);
            Tool<Int32>.PrintArray("random", input);
            algorithm(input);
            Tool<Int32>.PrintArray(algorithmName, input);
        }

        public static void SearchTester(string algorithmName, Func<Int32[], int, bool> algorithm)
        {
            var input = new[] { 1, 2, 3, 4, 5, 6, 7, 8, 9, 10, 11, 12, 13, 14 };
            Tool<Int32>.PrintArray("random", input);
            if(algorithm(input, 3))
            {
                Console.WriteLine("Value found");
            }
            else
            {
                Console.WriteLine("Value not found");
            }

        }
    }
}
