/*
 * Reads a text file, gives its contents to a word parser and keeps the parser's word list, then
 * writes that list to PathOut as lines of ten space-separated words. Path, PathOut and Parser come
 * from the caller, and loading must finish before saving.
 */
using VELRATOR.IOModuleProject;
using VELRATOR.IOModuleProject.Interfaces;
using VELRATOR.IOModuleProject.Parser;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;

namespace VELRATOR.AlgorithmModuleProject.ParsingLanguage
{
    public class Dictionary
    {       
        public string Path { get; set; }
        public string PathOut { get; set; }
        protected IFileToolsService FileIn;
        public WordParser Parser;
        protected IFileOutService FileOut;
        public List<string> Words;

        public Dictionary()
        {
            FileIn = new FileToolsService();
            FileOut = new TxtFileService();
        }

        /// <summary>
        /// Exceptions from reading or parsing are not caught here and reach whoever awaits this
        /// task.
        /// </summary>
        public async Task<string> LoadDictionaryAsync()
        {
            FileIn.Path = Path;
            Parser.Text = await FileIn.ReadTxt();
            Words = Parser.Words;

            return "done";
        }
        public void SaveDictionary()
        {
            int k = 10;
            StringBuilder s = new StringBuilder();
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
            // The last entry holds the leftover Words.Count % 10 words. When the count is a
            // multiple of ten, including zero, it is an empty string.
            words[num] = s.ToString();
            FileOut.FileOut(PathOut, words, true);
        }
    }
}
