/*
 * Splits Text into lines and trims each one, keeping empty lines as empty strings. For example,
 * "a\r\n\r\n b" yields ["a", "", "b"].
 */
using System;
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject.Parser
{
    public class WordParserXS02 : WordParser
    {
        public override List<string> Words
        {
            get
            {
                string[] arrLines;
                arrLines = Text.Split(
                    new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                // Trimming does not remove entries, so the list has one item per line, including a
                // trailing "" when Text ends with a newline.
                for (int i = 0; i < arrLines.Length; i++)
                {
                    arrLines[i] = arrLines[i].Trim();
                }
                var wordList = new List<string>(arrLines);
                return wordList;
            }
        }
    }

}
