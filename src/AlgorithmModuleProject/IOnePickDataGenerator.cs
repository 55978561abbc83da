
/*
 * Contract whose Generate builds a double array from a size, a height and a peekPosition.
 */
namespace VELRATOR.AlgorithmModuleProject
{
    public interface IOnePickDataGenerator
    {
        double[] Generate(int size, int height, int peekPosition);
    }
}
