/*
 * Three in-place ascending sorts of an int array; each moves values only by swapping pairs.
 */
namespace VELRATOR.AlgorithmModuleProject
{
    public static class SortAlgorithms
    {
        public static void BubbleSort(int[] array)
        {
            // Each outer pass moves the largest value not yet placed to the end. All n passes
            // always run, even when the array is already sorted. Strict > keeps equal values in
            // order.
            for (int i = 0; i < array.Length; i++)
            {
                for (int j = 0; j < array.Length - 1; j++)
                {
                    if (array[j] > array[j + 1])
                    {
                        var value = array[j];
                        array[j] = array[j + 1];
                        array[j + 1] = value;
                    }
                }
            }
        }

        public static void SelectionSort(int[] array)
        {
            int interval = 0;
            // Each pass finds the index of the minimum in array[i..] and swaps it into position i,
            // so array[0..i] is final after that pass.
            for (int i = 0; i < array.Length; i++)
            {
                interval = i;
                int j = i;
                for (; j < array.Length; j++)
                {
                    if (array[j] < array[interval])
                    {
                        interval = j;
                    }
                }
                var value = array[i];
                array[i] = array[interval];
                array[interval] = value;
            }
        }

        public static void InsertionSort(int[] array)
        {
            for (int i = 1; i < array.Length; i++)
            {
                int j = i;
                // Swaps array[j] leftwards while it is smaller than its predecessor. array[--j]
                // decrements j before the write, so the loop keeps following the moved value.
                // Strict < leaves equal values in their original order.
                while ((j > 0) && (array[j] < array[j-1]))
                {
                    var value = array[j];
                    array[j] = array[j - 1];
                    array[--j] = value;
                }
            }
        }
    }
}
