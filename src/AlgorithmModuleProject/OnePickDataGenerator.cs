/*
 * Builds a single-peak array from two LinearFunc lines. Indices before peekPosition are filled
 * from a line through (0,0) and (peekPosition,height), and the rest from a line through
 * (peekPosition,height) and (size,0).
 */
using VELRATOR.MathModuleProject.Type;

namespace VELRATOR.AlgorithmModuleProject
{
    public class OnePickDataGenerator : IOnePickDataGenerator
    {
        public double[] Generate(int size, int height, int peekPosition)
        {
            double[] data = new double[size];

            LinearFunc start = new LinearFunc();
            start.DefineByPoints(new System.Windows.Point(0,0), new System.Windows.Point(peekPosition, height));
            LinearFunc end = new LinearFunc();
            end.DefineByPoints(new System.Windows.Point(peekPosition, height), new System.Windows.Point(size, 0));

            int i = 0;
            for(;i < peekPosition; i++)
            {
                data[i] = start.Y(i);
            }

            // For example, size 10 and peekPosition 4 give indices 0–3 from start and 4–9 from
            // end. A peekPosition above size makes the first loop write past data.
            for (i = peekPosition; i < size; i++)
            {
                data[i] = end.Y(i);
            }

            return data;
        }
    }
}
