/*
 * Tags the words of a sentence with parts of speech, then folds adjacent tag pairs into larger
 * phrases one level at a time. The Dictionary subclasses choose a word parser and a source file,
 * and MultiSourceDictionary loads and saves several of them in turn. ParsingNaturalLanguage tags
 * against small built-in lists, while ParsingNaturalLanguage2 loads three dictionaries before
 * tagging. ParsingLevel2, ParsingLevel3 and ParsingLevel4 apply the pair rules D N to NP, V NP to
 * VP and N VP to S, each taking the previous level's output, so N V D N becomes N V NP, then N VP,
 * then S.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VELRATOR.IOModuleProject.Parser;

namespace VELRATOR.AlgorithmModuleProject.ParsingLanguage
{
    /// <summary>
    /// Sets WordParserXS01 and a nouns file. Callers can override both through an object
    /// initializer, which runs after this constructor.
    /// </summary>
    public class Nouns : Dictionary
    {
        public Nouns()
        {
            Parser = new WordParserXS01();
            Path = "C:\\Users\\jdoe\\Desktop\\nouns.txt";
        }
    }

    /// <summary>
    /// Verbs and Determiners both use WordParserXS02, each with its own file.
    /// </summary>
    public class Verbs : Dictionary
    {
        public Verbs()
        {
            Parser = new WordParserXS02();
            Path = "C:\\Users\\jdoe\\Desktop\\verbs.txt";
        }
    }

    public class Determiners : Dictionary
    {
        public Determiners()
        {
            Parser = new WordParserXS02();
            Path = "C:\\Users\\jdoe\\Desktop\\determiners.txt";
        }
    }

    /// <summary>
    /// Holds several Dictionary sources, which subclasses add in their constructors.
    /// </summary>
    public class MultiSourceDictionary
    {
        protected List<Dictionary> dictionary;

        public MultiSourceDictionary()
        {
            dictionary = new List<Dictionary>();
        }

        /// <summary>
        /// Processes the sources one at a time in list order. Each load is awaited before that
        /// source is saved, and the next source starts only after that.
        /// </summary>
        public async Task CreateMultiSourceDictionary()
        {
            foreach(Dictionary single in dictionary)
            {
                await single.LoadDictionaryAsync();
                single.SaveDictionary();
            }
        }
    }

    /// <summary>
    /// Gathers nouns from two source files read with different parsers; both save to the same
    /// fileOut.
    /// </summary>
    public class MultiSourceNouns : MultiSourceDictionary
    {
        private static readonly string fileOut = "C:\\Users\\jdoe\\Desktop\\nouns.txt";

        public MultiSourceNouns()
        {
            // The initializer overrides the Path and Parser set by the Nouns constructor and adds
            // PathOut.
            dictionary.Add(new Nouns()
            {   
                Path = "C:\\Users\\jdoe\\Desktop\\nouns1.txt",
                PathOut = fileOut,
                Parser = new WordParserXS01()
            });

            dictionary.Add(new Nouns()
            {
                Path = "C:\\Users\\jdoe\\Desktop\\nouns2.txt",
                PathOut = fileOut,
                Parser = new WordParserXS03()
            });
        }
    }

    /// <summary>
    /// Tags words against fixed in-memory lists, with no file loading.
    /// </summary>
    public class ParsingNaturalLanguage
    {
        List<string> Nouns = new List<string>() { "i", "dog" };
        List<string> Verbs = new List<string>() { "love" };
        List<string> Determiner = new List<string>() { "my" };

        public List<Level1Parts> ParseFirstLevel(string text)
        {
            List<Level1Parts> parsed = new List<Level1Parts>();

            // Lowercasing lets "I" match the list entry "i". Splitting on single spaces turns
            // repeated spaces into empty strings, which match nothing.
            string textLow = text.Trim().ToLowerInvariant();
            string[] words = textLow.Split(' ');

            // Lists are checked in the order noun, verb, determiner. A word in none of them is
            // dropped, so the output can be shorter than the input.
            foreach (string word in words)
            {
                if (CheckElement(word, Nouns))
                {
                    parsed.Add(Level1Parts.N);
                }
                else if (CheckElement(word, Verbs))
                {
                    parsed.Add(Level1Parts.V);
                }
                else if (CheckElement(word, Determiner))
                {
                    parsed.Add(Level1Parts.D);
                }
            }

            return parsed;
        }

        /// <summary>
        /// Exact, case-sensitive comparison by linear scan; callers lowercase the word first.
        /// </summary>
        private static bool CheckElement(string w, List<string> d)
        {
            foreach (string test in d)
            {
                if (w == test) return true;
            }

            return false;
        }

        public void Test1()
        {
            List<Level1Parts> parsed = ParseFirstLevel("I love my dog");
            Tool<Level1Parts>.Print(parsed);
            List<Level1Parts> expected = new List<Level1Parts>()
                { Level1Parts.N, Level1Parts.V, Level1Parts.D, Level1Parts.N };
            Tool<Level1Parts>.ListEquals(parsed, expected);
        }
    }

    /// <summary>
    /// Tags the same way as ParsingNaturalLanguage, but against words from files, and unknown words
    /// are kept as NK.
    /// </summary>
    public class ParsingNaturalLanguage2
    {
        public Dictionary Nouns;
        public Dictionary Verbs;
        public Dictionary Determiners;
       
        public ParsingNaturalLanguage2()
        {
            // Nouns is switched to WordParserXS03 here, replacing the parser its constructor set.
            Nouns = new Nouns() { Parser = new WordParserXS03() };
            Verbs = new Verbs();
            Determiners = new Determiners();
            Nouns.Path = "C:\\Users\\jdoe\\Desktop\\nouns.txt";
            Verbs.Path = "C:\\Users\\jdoe\\Desktop\\verbs.txt";
            Determiners.Path = "C:\\Users\\jdoe\\Desktop\\determiners.txt";
        }
        /// <summary>
        /// Reads each dictionary's Words, so those must already be loaded; ParseAsync does that
        /// first.
        /// </summary>
        public List<Level1Parts> ParseLevel(string text)
        {
            List<Level1Parts> parsed = new List<Level1Parts>();

            string textLow = text.Trim().ToLowerInvariant();
            string[] words = textLow.Split(' ');

            foreach (string word in words)
            {
                // A word that is both a noun and a verb is tagged V. Determiners are checked only
                // when neither noun nor verb matches.
                if (CheckElement(word, Nouns.Words))
                {
                    if (CheckElement(word, Verbs.Words))
                    {
                        parsed.Add(Level1Parts.V);
                    }
                    else
                    { parsed.Add(Level1Parts.N); }
                }
                else  if (CheckElement(word, Verbs.Words))
                {
                    parsed.Add(Level1Parts.V);
                }
                else if (CheckElement(word, Determiners.Words))
                {
                    parsed.Add(Level1Parts.D);
                }
                else { parsed.Add(Level1Parts.NK); }

            }

            return parsed;
        }

        private static bool CheckElement(string w, List<string> d)
        {
            foreach (string test in d)
            {
                if (w == test) return true;
            }

            return false;
        }

        /// <summary>
        /// Calls LoadDictionaryAsync on nouns, verbs and determiners one after another on every
        /// call, then tags the text.
        /// </summary>
        public async Task<List<Level1Parts>> ParseAsync(string text)
        {
            await Nouns.LoadDictionaryAsync();
            await Verbs.LoadDictionaryAsync();
            await Determiners.LoadDictionaryAsync();

            List<Level1Parts> parsed;

            parsed= ParseLevel(text);

            return parsed;
        }
    }

    /// <summary>
    /// A pair rule: part1 directly followed by part2 is replaced by part.
    /// </summary>
    public class Rule
    {
        public Level1Parts part1;
        public Level1Parts part2;
        public Level12Parts part;
    }
    /// <summary>
    /// Second level: drops NK tags, merges D N into NP, and converts every other tag by name.
    /// </summary>
    public class ParsingLevel2
    {
        public List<Rule> rules = new List<Rule>() { new Rule() { part1 = Level1Parts.D, part2 = Level1Parts.N, part = Level12Parts.NP } };

        public List<Level12Parts> ParseLevel(List<Level1Parts> input)
        {
            // NK tags are removed before pairing, so an unknown word between D and N does not
            // block the NP rule.
            List<Level1Parts> temp = RemoveNK(input);
            List<Level12Parts> parserdList = new List<Level12Parts>();

            // Stops before the last index so temp[i + 1] exists; a final tag that no rule consumed
            // is copied after the loop.
            int i;
            for (i = 0; i < temp.Count - 1; i++)
            {
                foreach (Rule rule in rules)
                {
                    Level1Parts current = temp[i];
                    Level1Parts next = temp[i + 1];

                    // On a match, the rule's result replaces both tags and the extra i++ skips the
                    // consumed next tag. With the single rule present, each unmatched position
                    // adds exactly one converted tag. For N V D N: i=0 adds N, i=1 adds V, and i=2
                    // matches and adds NP, leaving i at 4, so nothing more is appended.
                    if (rule.part1 == current && rule.part2 == next)
                    {
                        parserdList.Add(rule.part);
                        i++;
                    }
                    else
                    {
                        parserdList.Add(Convert(current));
                    }
                }
            }

            // An empty list leaves i at 0 against a Count-1 of -1, so nothing is added; a single
            // tag is copied here.
            if (i == temp.Count - 1) parserdList.Add(Convert(temp[i]));

            return parserdList;
        }

        /// <summary>
        /// Maps a tag to the Level12Parts member with the same name; a name missing there throws.
        /// </summary>
        private Level12Parts Convert(Level1Parts i1)
        {
            string enumName = Enum.GetName(typeof(Level1Parts), i1);

            Level12Parts temp;
            bool ret = Enum.TryParse(enumName, out temp);
            if (ret) return temp;
            else throw new Exception("Conversion error");
        }

        private List<Level1Parts> RemoveNK(List<Level1Parts> inp)
        {
            List<Level1Parts> temp = new List<Level1Parts>();

            foreach (Level1Parts part in inp)
            {
                if (part != Level1Parts.NK) temp.Add(part);
            }

            return temp;
        }
    }

    /// <summary>
    /// Generic form of Rule, used by the higher levels with their own source and target enums.
    /// </summary>
    public class Rule<T, C>
    {
        public T part1;
        public T part2;
        public C part;
    }
    /// <summary>
    /// Third level: turns V NP into VP, so N V NP becomes N VP. It does no NK filtering.
    /// </summary>
    public class ParsingLevel3
    {
        public List<Rule<Level12Parts, Level123Parts>> rules = new List<Rule<Level12Parts, Level123Parts>> ()
            { new Rule<Level12Parts, Level123Parts>() { part1 = Level12Parts.V, part2 = Level12Parts.NP, part = Level123Parts.VP } };

        public List<Level123Parts> ParseLevel(List<Level12Parts> inp)
        {
            List<Level123Parts> parserdList = new List<Level123Parts>();

            int i;
            for (i = 0; i < inp.Count - 1; i++)
            {
                foreach (Rule<Level12Parts,Level123Parts> rule in rules)
                {
                    Level12Parts current = inp[i];
                    Level12Parts next = inp[i + 1];

                    if (rule.part1 == current && rule.part2 == next)
                    {
                        parserdList.Add(rule.part);
                        i++;
                    }
                    else
                    {
                        parserdList.Add(Convert(current));
                    }
                }
            }

            if (i == inp.Count - 1) parserdList.Add(Convert(inp[i]));

            return parserdList;
        }

        /// <summary>
        /// Converts by shared member name and throws when Level123Parts lacks that name.
        /// </summary>
        private Level123Parts Convert(Level12Parts i1)
        {
            string enumName = Enum.GetName(typeof(Level12Parts), i1);

            Level123Parts temp;
            bool ret = Enum.TryParse(enumName, out temp);
            if (ret) return temp;
            else throw new Exception("Conversion error");
        }
    }

    /// <summary>
    /// Fourth level: N followed by VP becomes S, so N VP collapses to a single S.
    /// </summary>
    public class ParsingLevel4
    {
        public List<Rule<Level123Parts, Level1234Parts>> rules = new List<Rule<Level123Parts, Level1234Parts>>()
            { new Rule<Level123Parts, Level1234Parts>() { part1 = Level123Parts.N, part2 = Level123Parts.VP, part = Level1234Parts.S } };

        public List<Level1234Parts> ParseLevel(List<Level123Parts> inp)
        {
            List<Level1234Parts> parserdList = new List<Level1234Parts>();

            int i;
            for (i = 0; i < inp.Count - 1; i++)
            {
                foreach (Rule<Level123Parts, Level1234Parts> rule in rules)
                {
                    Level123Parts current = inp[i];
                    Level123Parts next = inp[i + 1];

                    // Same pairing walk as the lower levels: a match consumes two entries, and the
                    // last entry is copied only if no match consumed it.
                    if (rule.part1 == current && rule.part2 == next)
                    {
                        parserdList.Add(rule.part);
                        i++;
                    }
                    else
                    {
                        parserdList.Add(Convert(current));
                    }
                }
            }

            if (i == inp.Count - 1) parserdList.Add(Convert(inp[i]));

            return parserdList;
        }

        private Level1234Parts Convert(Level123Parts i1)
        {
            string enumName = Enum.GetName(typeof(Level123Parts), i1);

            Level1234Parts temp;
            bool ret = Enum.TryParse(enumName, out temp);
            if (ret) return temp;
            else throw new Exception("Conversion error");
        }
    }
}
