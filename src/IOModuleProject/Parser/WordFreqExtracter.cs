/*
 * Counts how often each word appears in Text and returns the counts keyed by lower-case word,
 * filled in sorted key order. Text is cut at single spaces, and each piece is stripped of RemText
 * characters at both ends and lower-cased before counting, so "Hi," and "hi!" land on the same key
 * "hi".
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VELRATOR.IOModuleProject.Parser
{
    public class WordFreqExtracter : FreqParser
    {
        public WordFreqExtracter()
        {
            RemText = new char[] { '"' ,':', ',', '.', '!', '?', '_', '-' ,'&', '*', '(', ')'};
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
        public override Dictionary<string, int> WordFreq
        {
            get
            {
                Dictionary<string, int> freqTemp = new Dictionary<string, int>();

                //extract words
                string[] words = Text.Split(new string[] { " " }, StringSplitOptions.None);

                for (int i = 0; i < words.Length; i++)
                {
                    // Trim removes only leading and trailing RemText characters, so "(Hi)!"
                    // becomes "hi" while "co-op" keeps its inner hyphen; a piece made only of such
                    // characters, or an empty piece from repeated spaces, ends up empty and is
                    // skipped.
                    words[i] = words[i].Trim(RemText).ToLowerInvariant();
                    if (words[i].Length > 0 && !IsToBeRemoved(words[i]))
                    {
                        //Words to be used
                        if (!freqTemp.Keys.Contains(words[i]))
                        {
                            freqTemp.Add(words[i], 1);
                        }
                        else
                        {
                            freqTemp[words[i]] = freqTemp[words[i]] + 1;
                        }
                    }
                }

                //definition of a list contacatining only the alias of the dictionary, sorted
                List<string> keysSorted = freqTemp.Keys.ToList();
                // Sort uses the default string comparer, and the second dictionary is filled in
                // that key order.
                keysSorted.Sort();

                // lets create a dictionary
                Dictionary<string, int> freqNew = new Dictionary<string, int>();
                foreach (string s in keysSorted)
                {
                    freqNew.Add(s, freqTemp[s]);
                }
                return freqNew;
            }
        }
    }
}
