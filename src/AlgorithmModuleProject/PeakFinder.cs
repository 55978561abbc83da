/*
 * Returns the index of a value strictly greater than its neighbours, and reports through steps how
 * many positions were examined.
 */
namespace VELRATOR.AlgorithmModuleProject
{
    public class PeakFinder : IPeakFinder
    {
        public int FindPeek(double[] data,out int steps)
        {
            steps = 0;

            // The ends are checked first and need only one neighbour. data must hold at least two
            // values, because data[1] is read.
            if (data[0] > data[1])
            {
                steps = 1; return 0;
            }
            if (data[data.Length-1] > data[data.Length-2])
            {
                steps = 1; return data.Length-1;
            }

            for(int i = 1; i < data.Length-1;i++)
            {
                steps++;
                if (data[i] > data[i-1] && data[i] > data[i+1])
                {
                    return i;
                }
            }

            // A flat array has no strict maximum and so reaches -1.
            return -1;
        }
    }
}
