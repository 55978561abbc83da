/*
 * Checks the CSV and text-parsing classes of the IO module against small files written to a fresh
 * temporary folder, which Dispose deletes. Cases cover round-tripping delimited rows with quoted
 * cells, reading typed objects row by row, the merge and distinct-value processors set up as the
 * import wizard does, the line splitter and the word parsers.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using VELRATOR.IOModuleProject;
using VELRATOR.IOModuleProject.Csv;
using VELRATOR.IOModuleProject.Csv.Import;
using VELRATOR.IOModuleProject.Parser;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using Xunit;

namespace Enterprise.Tests.IO
{
    public class CsvTests : IDisposable
    {
        /// <summary>
        /// xUnit builds a new instance for each test, so each test gets its own folder.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public CsvTests() => WpfOnMono.Install();

        public void Dispose() => Directory.Delete(dir, true);

        private string Write(string name, string text)
        {
            var path = Path.Combine(dir, name);
            File.WriteAllText(path, text);
            return path;
        }

        [Fact]
        public void ImportedRowsExportAndImportBackUnchanged()
        {
            // The quoted cell holds the delimiter and the last Note is empty; these are the two
            // cases a round trip can lose.
            var source = Write("in.csv", "Id;Name;Note\n1;\"Smith; John\";\n2;Doe;ok\n");
            var header = new HeaderImporter { Path = source, Delimiter = ';' };
            header.Import();
            var rows = new SimpleImporter { Path = source, Delimiter = ';' };
            rows.Import();
            var export = new Exporter { Path = Path.Combine(dir, "out.csv"), Delimiter = ';', Data = rows.Data };
            export.Export();
            var back = new SimpleImporter { Path = export.Path, Delimiter = ';' };
            back.Import();

            Assert.Equal(new[] { "Id", "Name", "Note" }, header.Header);
            // SimpleImporter keeps the header as the first row, and "Smith; John" comes back whole
            // after export and reimport.
            Assert.Equal(new[] { new[] { "Id", "Name", "Note" }, new[] { "1", "Smith; John", "" }, new[] { "2", "Doe", "ok" } }, back.Data);
        }

        [Fact]
        public void TypedImportSkipsTheHeaderAndFillsOneObjectPerRow()
        {
            // As the address seeders read countries: header first, then ReadType until null.
            var importer = new ImportTypeStream<Country>(new CountryCsvSequenceHardCoded());
            // The cell " DE " is padded so the check shows that fields are trimmed.
            importer.Initialize(Write("countries.csv", "NamePL,NameEN,Alpha2Code\nPolska,Poland,PL\nNiemcy,Germany, DE \n"), ',', 0);
            importer.ReadHeader();
            var countries = new List<Country>();
            // ReadType returns null past the last row, which ends the loop.
            Country country;
            while ((country = importer.ReadType()) != null) countries.Add(country);
            importer.Dispose();

            Assert.Equal(new[] { "Polska|Poland|PL", "Niemcy|Germany|DE" }, countries.Select(c => $"{c.NamePL}|{c.NameEN}|{c.Alpha2Code}"));
        }

        [Theory]
        [InlineData(2, "a;bc;d", "1;23;4")]
        [InlineData(3, "a;bd;c", "1;24;3")]
        public void MergerJoinsTwoColumnsInTheFileItWrites(int secondColumn, string header, string row)
        {
            // Set up as the import wizard's merge command does.
            var merger = new CsvColumnMerger();
            ((ColumnMerge)merger.import.Procesor).ColumnId1 = 1;
            ((ColumnMerge)merger.import.Procesor).ColumnId2 = secondColumn;
            merger.import.Path = Write("in.csv", "a;b;c;d\n1;2;3;4\n");
            merger.import.Delimiter = ';';
            merger.export.Path = Path.Combine(dir, "inMerged.csv");
            merger.export.Delimiter = ';';
            // Worked example with columns 1 and 3: b and d join as "bd" in column 1's place and
            // d's column is removed, giving a;bd;c for the header and 1;24;3 for the row.
            merger.Run();

            Assert.Equal(new[] { header, row }, File.ReadAllLines(merger.export.Path));
        }

        [Fact]
        public void DistinctValuesAreCollectedPerColumnInFirstSeenOrder()
        {
            // Set up as the import wizard's dictionary check does; step 3 reads columns 4 and 0.
            var distinct = new CsvDistinctInColumn();
            var importer = (DistinctInColumnImporter)distinct.import;
            importer.Delimiter = ';';
            importer.Step = 3;
            importer.ConfigureProcesor();
            importer.Path = Write("in.csv", "PL1;x;x;x;HF\nPL2;x;x;x; HF \nPL1;x;x;x;\nPL3;x;x;x;JE\n");
            distinct.Run();

            // Column 4 gives HF only once, because " HF " trims to a duplicate and the empty cell
            // is skipped. Column 0 drops the second PL1.
            Assert.Equal(new[] { "HF", "JE" }, distinct.Result(0));
            Assert.Equal(new[] { "PL1", "PL2", "PL3" }, distinct.Result(1));
            // Only two columns are collected at step 3, so a third result is null.
            Assert.Null(distinct.Result(2));
        }

        [Fact]
        public void MergeRejectsAColumnOutsideTheRow()
        {
            // ColumnId2 is 2, but the row has cells only at 0 and 1.
            var merge = new ColumnMerge { ColumnId1 = 0, ColumnId2 = 2, Input = new[] { "a", "b" } };
            Assert.Throws<Exception>(() => merge.ProcesData());
        }

        [Theory]
        [InlineData("a;b", "a|b")]
        [InlineData("a;\"b;c\";d", "a|b;c|d")]
        [InlineData("a;b;", "a|b|")]
        public void SplitterKeepsQuotedCellsWhole(string line, string cells)
        {
            // Quotes around a cell are removed, a delimiter inside them is kept, and a trailing
            // delimiter yields a final empty cell.
            Assert.Equal(cells.Split('|'), new LineSplitter().Split(line, ';'));
        }

        [Fact]
        public void WordFrequenciesIgnoreCaseAndEdgePunctuation()
        {
            var freq = new WordFreqExtracter { Text = "The cat, the (dog) and THE end." }.WordFreq;

            // The keys come back in alphabetical order, not in the order first seen.
            Assert.Equal(new[] { "and", "cat", "dog", "end", "the" }, freq.Keys);
            Assert.Equal(3, freq["the"]);
        }

        /// <summary>
        /// InlineData can hold only constants, so the theory names a parser and this table creates
        /// a fresh one.
        /// </summary>
        private static readonly Dictionary<string, Func<WordParser>> Parsers = new Dictionary<string, Func<WordParser>>
        {
            ["XS01"] = () => new WordParserXS01(),
            ["XS02"] = () => new WordParserXS02(),
            ["XS03"] = () => new WordParserXS03(),
            ["Words"] = () => new WordsExtracter(),
        };

        /// <summary>
        /// XS01 keeps each line's text before the tab and skips the blank line. XS02 trims lines
        /// but keeps the blank one as an empty word. XS03 splits on single spaces, so two spaces
        /// give an empty word. WordsExtracter drops the lone punctuation but leaves "end." whole.
        /// </summary>
        [Theory]
        [InlineData("XS01", "cat\t3\r\n\r\ndog\t1", "cat|dog")]
        [InlineData("XS02", " cat \n\ndog", "cat||dog")]
        [InlineData("XS03", "cat  dog", "cat||dog")]
        [InlineData("Words", "cat , dog ! end.", "cat|dog|end.")]
        public void ParsersCutTextIntoWords(string parser, string text, string words)
        {
            var p = Parsers[parser]();
            p.Text = text;
            Assert.Equal(words.Split('|'), p.Words);
        }
    }
}
