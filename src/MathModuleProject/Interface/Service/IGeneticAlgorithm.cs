/*
 * Genetic training contract: set Inputs, Outputs, population and breeding counts, the generation
 * limit and genome seed range, then call Train and read TrainedSpecimen. Population and Generation
 * also stay settable.
 */
using VELRATOR.MathModuleProject.Type;
namespace VELRATOR.MathModuleProject.Interface.Service
{
    public interface IGeneticAlgorithm<T>
    {
        Matrix Inputs { get; set; }
        double[] Outputs { get; set; }

        int PopulationSize { get; set; }
        int UniquePairsBreeding { get; set; }
        int GenerationLimit { get; set; }
        int MinGenomeSeed { get; set; }
        int MaxGenomeSeed { get; set; }
        void Train();
        T TrainedSpecimen { get; }

        System.Collections.Generic.List<T> Population { get; set; }
        int Generation { get; set; }
    }
}
