/*
 * Checks the two export writers, ExportTypeStringBuilder and ExportTypeCsvHelper. Each test writes
 * Row records into a file in its own temporary folder and then reads the lines back. Row hands its
 * cells over unchanged, so every assertion shows what the export definition does with those cells.
 * In the sample-sheet test the order matters: the header writer is initialized with false and
 * disposed before the data writer opens the same path with true.
 */
using System;
using System.IO;
using System.Threading.Tasks;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using Xunit;

namespace Enterprise.Tests.IO
{
    public class ExportTypeTests : IDisposable
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own randomly named
        /// folder, and Dispose deletes it with all its contents.
        /// </summary>
        private readonly string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), Path.GetRandomFileName())).FullName;

        public void Dispose() => Directory.Delete(dir, true);

        /// <summary>A record whose table form is given as is.</summary>
        private class Row : IStringTableConverter
        {
            /// <summary>
            /// ToTable returns this very array, so the export receives exactly the strings passed
            /// to the constructor.
            /// </summary>
            private readonly string[] cells;
            public Row(params string[] cells) => this.cells = cells;
            public string[] ToTable() => cells;
            /// <summary>
            /// Both FromTable overloads are empty; these tests only export.
            /// </summary>
            public void FromTable(string[] row, int step) { }
            public void FromTable(string[] row, int step, int counter) { }
        }

        [Fact]
        public async Task SampleSheetGetsItsHeaderBlockThenItsDataBlock()
        {
            // The order the sample sheet wizard follows: header block, then the data appended.
            var path = Path.Combine(dir, "sheet.csv");
            IExportType<Row> header = new ExportTypeStringBuilder<Row>(new ExportSampleSheetHeader());
            header.Initialize(path, false);
            // The five cells fill the header block in order: investigator, project, experiment,
            // date, then the manifest line "A,Bovine50".
            header.WriteObjAsRowMixedWithHeader(new Row("Kowalski", "P1", "E1", "2020-01-02", "Bovine50"));
            await header.DisposeAsync();
            IExportType<Row> data = new ExportTypeStringBuilder<Row>(new ExportSampleSheetData());
            // Here the flag is true, where the header writer had false, and the expected lines
            // hold both blocks: the data follows the header block instead of replacing it.
            data.Initialize(path, true);
            data.WriteHeader();
            // Of the nine cells, the fifth ("skip") is missing from the expected row, so the data
            // definition writes eight of them under its eight column names.
            data.WriteObjAsRow(new Row("PL1", "Bella", "S1", "W1", "skip", "SB1", "R01", "F", "HF"));
            await data.DisposeAsync();

            Assert.Equal(new[]
            {
                "[Header],", "INVESTIGATOR NAME,Kowalski", "PROJECT NAME,P1", "EXPERIMENT NAME,E1", "DATE,2020-01-02",
                "[Manifests],", "A,Bovine50",
                "[Data],", "Sample_ID,Sample_Name,Sample_Plate,Sample_Well,SentrixBarcode_A,SentrixPosition_A,Gender,Sample_G",
                "PL1,Bella,S1,W1,SB1,R01,F,HF",
            }, File.ReadAllLines(path));
        }

        [Fact]
        public void CsvHelperExportQuotesAndTrimsTheSelectedColumns()
        {
            var path = Path.Combine(dir, "containers.csv");
            var export = new ExportTypeCsvHelper<Row>(new ContainerExportToCsv1());
            export.Initialize(path);
            export.WriteHeader();
            // Worked example: " 7 " is trimmed to 7, "Box, small" is quoted because of its comma,
            // and the fourth cell "10" is dropped, since the expected header has only three
            // columns.
            export.WriteObjAsRow(new Row(" 7 ", "Box, small", "Blue", "10"));
            export.Dispose();

            Assert.Equal(new[] { "Id,Name,Description", "7,\"Box, small\",Blue" }, File.ReadAllLines(path));
        }

        [Theory]
        [InlineData(false)]
        [InlineData(true)]
        public void HeaderAndRowOfDifferentLengthCannotBeMixed(bool csvHelper)
        {
            var definition = new ContainerExportToCsv2();
            // One definition goes through both writers, so the theory shows that both refuse the
            // mixed write.
            IExportType<Row> export = csvHelper ? new ExportTypeCsvHelper<Row>(definition) : (IExportType<Row>)new ExportTypeStringBuilder<Row>(definition);
            export.Initialize(Path.Combine(dir, "mixed.csv"));
            // The header of ContainerExportToCsv2 and this three-cell row cannot be combined
            // column-wise. Assert.Throws requires exactly Exception, not a subclass of it.
            Assert.Throws<Exception>(() => export.WriteObjAsColumnMixedWithHeader(new Row("1", "Box", "Blue")));
            export.Dispose();
        }
    }
}
