/*
 * Tests the three in-place sorts of SortAlgorithms through one theory, and
 * SearchAlgorithms.BinarySearch on a sorted array, with empty input covered in both.
 */
using System;
using VELRATOR.AlgorithmModuleProject;
using Xunit;

namespace Enterprise.Tests.Algorithms
{
    public class SortSearchTests
    {
        [Theory]
        [InlineData(nameof(SortAlgorithms.BubbleSort))]
        [InlineData(nameof(SortAlgorithms.SelectionSort))]
        [InlineData(nameof(SortAlgorithms.InsertionSort))]
        public void Sort_orders_values_ascending_in_place(string name)
        {
            // The sort is looked up by name and bound as Action<int[]>, so each sort must stay a
            // public static method taking int[] and returning void.
            var sort = (Action<int[]>)Delegate.CreateDelegate(typeof(Action<int[]>), typeof(SortAlgorithms).GetMethod(name));
            var values = new[] { 3, -1, 3, 100, 0, -7, 3, -100 };
            // Already sorted input must come out unchanged; the empty array only has to be sorted
            // without throwing.
            var sorted = new[] { -1, 2, 5 };
            var empty = new int[0];

            sort(values);
            sort(sorted);
            sort(empty);

            Assert.Equal(new[] { -100, -7, -1, 0, 3, 3, 3, 100 }, values);
            Assert.Equal(new[] { -1, 2, 5 }, sorted);
        }

        [Theory]
        [InlineData(1, true)]
        [InlineData(14, true)]
        [InlineData(3, true)]
        [InlineData(0, false)]
        [InlineData(15, false)]
        [InlineData(8, false)]
        public void BinarySearch_reports_only_values_in_the_sorted_array(int value, bool found)
        {
            // 8 falls in the gap between 7 and 9, while 0 and 15 lie beyond the two ends; the
            // empty array never holds the value.
            var odd = new[] { 1, 3, 5, 7, 9, 11, 13, 14 };
            Assert.Equal(found, SearchAlgorithms.BinarySearch(odd, value));
            Assert.False(SearchAlgorithms.BinarySearch(new int[0], value));
        }
    }
}
