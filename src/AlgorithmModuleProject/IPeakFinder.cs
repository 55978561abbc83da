
namespace VELRATOR.AlgorithmModuleProject
{
    public interface IPeakFinder
    {
        /// <summary>
        /// Szuka piku w liste danych
        /// </summary>
        /// <param name="data">dane, które mają tylko jeden pik</param>
        int FindPeek(double[] data, out int steps);

    }
}
