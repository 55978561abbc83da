/*
 * Loads a text file through a file service, passes its contents to a frequency parser, and keeps
 * the word counts plus their distinct words. It can then write those words to PathOut, ten per
 * line. The caller sets Path, PathOut and Parser, and LoadDictionaryAsync must finish before
 * SaveDictionary, because only loading fills Words.
 */
using VELRATOR.IOModuleProject;
using VELRATOR.IOModuleProject.Interfaces;
using VELRATOR.IOModuleProject.Parser;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using System.Windows;

namespace VELRATOR.AlgorithmModuleProject.DocDistance
{
    public abstract class InFOut
    {
        public string Path { get; set; }
        public string PathOut { get; set; }
        protected IFileToolsService FileIn;
        public FreqParser Parser;
        protected IFileOutService FileOut;
        public List<string> Words;
        public Dictionary<string, int> WordFreq;

        public InFOut()
        {
            FileIn = new FileToolsService();
            FileOut = new TxtFileService();
        }

        /// <summary>
        /// Returns "done" on success. On any exception it shows the exception text in a message
        /// box, returns an empty string and leaves WordFreq and Words unchanged.
        /// </summary>
        public async Task<string> LoadDictionaryAsync()
        {
            try
            {
                FileIn.Path = Path;
                Parser.Text = await FileIn.ReadTxt();
                WordFreq = Parser.WordFreq;
                Words = new List<string>(WordFreq.Keys);

                return "done";
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.ToString());
                return "";
            }
        }
        public void SaveDictionary()
        {
            int k = 10;
            StringBuilder s = new StringBuilder();
            // Example: 23 words give num = 2 full lines and num2 = 3 leftovers, so the array has 3
            // entries. With 20 words the last entry is an empty string.
            int num = Words.Count / k;
            int num2 = Words.Count - (num * k);

            string[] words = null;
            if (num == 0)
            {
                words = new string[1];
            }
            else
            {
                words = new string[num + 1];
            }

            for (int i = 0; i < num; i++)
            {
                for (int j = 0; j < k; j++)
                {
                    s.AppendFormat("{0} ", Words[i * k + j]);
                }
                words[i] = s.ToString();
                s.Clear();
            }

            for (int i = 0; i < num2; i++)
            {
                s.AppendFormat("{0} ", Words[num * k + i]);
            }
            words[num] = s.ToString();
            FileOut.FileOut(PathOut, words, true);
        }
    }
}
