/*
 * Parser variant whose subclasses expose Text as a list of words.
 */
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject.Parser
{
    public abstract class WordParser : Parser
    {
        public abstract List<string> Words { get; }
    }
}
