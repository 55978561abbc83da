/*
 * Binary search over an ascending int array, narrowing the range [botI, topI] until value is found
 * or the range is empty.
 */
namespace VELRATOR.AlgorithmModuleProject
{
    public static class SearchAlgorithms
    {
        public static bool BinarySearch(int[] array, int value)
        {
            bool result = false;

            int botI = 0;
            int topI = array.Length - 1;
            int centre = 0;

            while (topI >= botI)
            {
                // With 1..14 and value 3, centre 6 holds 7, so topI becomes 5. Then centre 2 holds
                // 3 and the search succeeds. An empty array skips the loop and returns false.
                centre = (topI + botI) / 2;
                if (value < array[centre])
                {
                    topI = centre - 1;
                }
                else if (value > array[centre])
                {
                    botI = centre + 1;
                }
                else
                {
                    result = true;
                    break;
                }
            }
            return result;
        }
    }
}
