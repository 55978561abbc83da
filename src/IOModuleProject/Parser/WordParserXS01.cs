/*
 * Treats Text as one entry per line and keeps only the trimmed text before the first tab. Blank
 * and whitespace-only lines are dropped, and a new list is built on every get.
 */
using System;
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject.Parser
{
    public class WordParserXS01 : WordParser
    {
        public override List<string> Words
        {
            get
            {
                string[] arrLines;
                // "\r\n" comes before "\n" so Windows line ends split cleanly without leaving "\r"
                // behind. For example, "cat\t12\r\n\r\n dog \n" yields ["cat", "dog"].
                arrLines = Text.Split(
                    new string[] { "\r\n", "\n" }, StringSplitOptions.None);
                //remove empty lines
                List<string> SList = new List<string>();
                for (int ln = 0; ln < arrLines.Length; ln++)
                {
                    if (!string.IsNullOrWhiteSpace(arrLines[ln]))
                    {
                        SList.Add(arrLines[ln]);
                    }
                }
                string[] arrLines2 = new string[SList.Count];

                for (int str = 0; str < SList.Count; str++)
                {
                    arrLines2[str] = SList[str].Split('\t')[0].Trim();
                }

                var wordList = new List<string>(arrLines2);
                return wordList;
            }
        }
    }

}
