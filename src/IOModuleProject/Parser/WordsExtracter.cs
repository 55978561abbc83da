/*
 * Splits Text at single spaces into a list of words, trimming white space and dropping any piece
 * that is exactly one of the RemText characters.
 */
using System;
using System.Collections.Generic;

namespace VELRATOR.IOModuleProject.Parser
{
    public class WordsExtracter : WordParser
    {
        public WordsExtracter()
        {
            RemText = new char[] { ',', '.', '!', '?' };
        }
        public override List<string> Words
        {
            get
            {
                List<string> words = new List<string>();
                //extract words
                string[] wds = Text.Split(new string[] { " " }, StringSplitOptions.None);

                for (int i = 0; i < wds.Length; i++)
                {
                    wds[i] = wds[i].Trim();

                    // Punctuation attached to a word stays, so "Hi ," yields "Hi" and drops ",";
                    // empty entries from repeated spaces are kept.
                    if(!IsToBeRemoved(wds[i]))
                    {
                        words.Add(wds[i]);
                    }
                }

                return words;
            }
        }
        private bool IsToBeRemoved(string w)
        {
            foreach (var r in RemText)
            {
                if (w == r.ToString())
                {
                    return true;
                }
            }

            return false;
        }
    }
}
