using System;
using System.IO;
using System.Threading.Tasks;
using VELRATOR.AlgorithmModuleProject.DocDistance;
using Xunit;

namespace Enterprise.Tests.Algorithms
{
    public class WordFrequencySaveTests
    {
        [Fact]
        public async Task Loaded_words_are_saved_and_read_back()
        {
            using (var dir = new TempDir())
            {
                var frequency = new WordFrequency { Path = dir.File("in.txt", "The cat saw the dog."), PathOut = dir.File("out.txt") };

                Assert.Equal("done", await frequency.LoadDictionaryAsync());
                frequency.SaveDictionary();

                Assert.Equal(new[] { "cat dog saw the " }, File.ReadAllLines(frequency.PathOut));
                Assert.Equal(2, frequency.WordFreq["the"]);
            }
        }

        /// <summary>A missing input file is told to the user (a message box) and nothing is written.</summary>
        [Fact]
        public async Task Missing_input_file_is_reported_and_leaves_nothing_to_save()
        {
            WpfOnMono.Install();
            using (var dir = new TempDir())
            {
                var frequency = new WordFrequency { Path = dir.File("none.txt"), PathOut = dir.File("out.txt") };

                // Under Mono the message box the user would see ends the load (WpfOnMono).
                Assert.Contains("nie ma tu pliku", (await Assert.ThrowsAsync<InvalidOperationException>(frequency.LoadDictionaryAsync)).Message);

                Assert.Null(frequency.Words);
                Assert.False(File.Exists(frequency.PathOut));
            }
        }
    }
}
