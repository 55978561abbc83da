/*
 * Per-type genetic contracts: an evaluator that scores a specimen's fitness against inputs and
 * outputs, and a generator that randomizes within bounds and crossbreeds with another specimen.
 */
using VELRATOR.MathModuleProject.Type;
namespace VELRATOR.MathModuleProject.Interface.TypeBehavior
{
    public interface IGeneticEvaluator<T>
    {
        double Fitnes(Matrix inputs, double[] outputs, T specimen);
    }

    public interface IGeneticGenerator<T>
    {
        void Randomize(int min, int max);
        T Crossbreed(T specimen);
    }
}
