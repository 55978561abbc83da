/*
 * Tests of the algorithm module: peak finding on data from OnePickDataGenerator, the
 * ten-words-a-line savers of Nouns and WordFrequency, and the four parser levels that reduce a
 * tagged sentence to S. The parser tests feed each level the list the level before returned, so a
 * change in one level's output shows up in the levels after it. Savers and parsers are run against
 * temp files or text set in code.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VELRATOR.AlgorithmModuleProject;
using VELRATOR.AlgorithmModuleProject.DocDistance;
using VELRATOR.AlgorithmModuleProject.ParsingLanguage;
using Xunit;

namespace Enterprise.Tests.Algorithms
{
    public class PeakAndParsingTests
    {
        [Theory]
        [InlineData(0, 1)]
        [InlineData(4, 4)]
        [InlineData(9, 1)]
        public void FindPeek_finds_the_one_peak_the_generator_makes(int peak, int expectedSteps)
        {
            double[] data = new OnePickDataGenerator().Generate(10, 5, peak);

            Assert.Equal(5, data[peak]);
            // The expected step counts come from the data rows: a peak at either end (index 0 or
            // 9) takes one step, while a peak at index 4 takes four.
            Assert.Equal(peak, new PeakFinder().FindPeek(data, out int steps));
            Assert.Equal(expectedSteps, steps);
        }

        [Fact]
        public void FindPeek_gives_minus_one_for_flat_data()
        {
            // Four equal values have no peak, so the result is -1, found in two steps.
            Assert.Equal(-1, new PeakFinder().FindPeek(new double[] { 2, 2, 2, 2 }, out int steps));
            Assert.Equal(2, steps);
        }

        /// <summary>
        /// Both word-list savers append ten words a line, the rest on a last line that stays
        /// empty when the count is a multiple of ten.
        /// </summary>
        [Theory]
        [InlineData(false, 23, "w0 w1 w2 w3 w4 w5 w6 w7 w8 w9 |w10 w11 w12 w13 w14 w15 w16 w17 w18 w19 |w20 w21 w22 ")]
        [InlineData(true, 10, "w0 w1 w2 w3 w4 w5 w6 w7 w8 w9 |")]
        public void SaveDictionary_appends_ten_words_a_line(bool docDistance, int count, string expected)
        {
            using (var dir = new TempDir())
            {
                // The file starts with an "old" line, so the check below proves the savers append
                // to it rather than overwrite it.
                string output = dir.File("out.txt", "old" + Environment.NewLine);
                List<string> words = Enumerable.Range(0, count).Select(i => "w" + i).ToList();
                if (docDistance) new WordFrequency { PathOut = output, Words = words }.SaveDictionary();
                else new Nouns { PathOut = output, Words = words }.SaveDictionary();

                // Prefixing "old|" and splitting on '|' gives the expected lines; for 10 words the
                // trailing '|' leaves an empty last string, which matches the empty last line.
                Assert.Equal(("old|" + expected).Split('|'), File.ReadAllLines(output));
            }
        }

        [Fact]
        public void Sentence_reduces_to_S_through_the_four_levels()
        {
            List<Level1Parts> words = new ParsingNaturalLanguage().ParseFirstLevel("I love my dog");
            Assert.Equal("N V D N", string.Join(" ", words));

            // Each level takes the list returned by the level before: the determiner and noun "my
            // dog" are joined into NP here.
            List<Level12Parts> phrases = new ParsingLevel2().ParseLevel(words);
            Assert.Equal("N V NP", string.Join(" ", phrases));
            List<Level123Parts> verbPhrase = new ParsingLevel3().ParseLevel(phrases);
            Assert.Equal("N VP", string.Join(" ", verbPhrase));
            Assert.Equal("S", string.Join(" ", new ParsingLevel4().ParseLevel(verbPhrase)));
        }

        [Fact]
        public void ParseLevel_keeps_a_last_tag_that_no_rule_joins()
        {
            // With no D before the final N, level 2 has nothing to join and keeps the last N;
            // level 3 keeps a lone N as it is.
            var words = new List<Level1Parts> { Level1Parts.N, Level1Parts.V, Level1Parts.N };
            Assert.Equal("N V N", string.Join(" ", new ParsingLevel2().ParseLevel(words)));
            Assert.Equal("N", string.Join(" ", new ParsingLevel3().ParseLevel(new List<Level12Parts> { Level12Parts.N })));
        }

        [Fact]
        public void ParseLevel_tags_words_by_the_parsed_dictionaries()
        {
            var parser = new ParsingNaturalLanguage2();
            foreach (var (dictionary, text) in new[] { (parser.Nouns, "dog cat walk"), (parser.Verbs, "walk\r\nbarks\n"), (parser.Determiners, "the\na") })
            {
                // Setting the parser text and copying its Words fills each dictionary without a
                // file; the texts mix spaces, CRLF and LF separators.
                dictionary.Parser.Text = text;
                dictionary.Words = dictionary.Parser.Words;
            }

            // "The" is tagged D although its list holds "the"; "walk", listed as both noun and
            // verb, comes out V; "zebra", in no list, comes out NK.
            Assert.Equal("D N V V NK", string.Join(" ", parser.ParseLevel("The dog barks walk zebra")));
        }
    }
}
