/*
 * Parser variant whose subclasses expose a word-to-count map.
 */
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject.Parser
{
    public abstract class FreqParser : Parser
    {
        public abstract Dictionary<string, int> WordFreq { get; }
    }
}
