/*
 * Splits Text on single spaces and trims each piece. Runs of spaces leave empty entries, so "a  b"
 * yields ["a", "", "b"].
 */
using System;
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject.Parser
{
    public class WordParserXS03 : WordParser
    {
        public override List<string> Words
        {
            get
            {
                string[] arrLines;
                // Newlines are not separators here, so "a\nb" stays one entry; Trim only strips
                // line breaks at a piece's ends.
                arrLines = Text.Split(
                    new string[] { " " }, StringSplitOptions.None);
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
