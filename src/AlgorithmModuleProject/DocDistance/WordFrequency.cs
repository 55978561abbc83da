/*
 * Only sets Parser to a WordFreqExtracter; everything else comes from InFOut.
 */
using VELRATOR.IOModuleProject.Parser;

namespace VELRATOR.AlgorithmModuleProject.DocDistance
{
    public class WordFrequency : InFOut
    {
        public WordFrequency()
        {
            Parser = new WordFreqExtracter();
        }
    }
}
