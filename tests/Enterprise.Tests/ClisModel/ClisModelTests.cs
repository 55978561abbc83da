/*
 * Tests the ClisModel entities: validation messages given by the indexer and Error, cloning and
 * duplicate comparison, equality by ids, AnimalFilter criteria, conversion to table cells and to a
 * DataRow, CSV import of tests, and the entity model ClisCtx builds. Calf builds an animal with a
 * sire, a dam and the dam's sire, and most tests change one field of it to trip one rule.
 */
using System;
using System.Data;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.ClisModel;
using Xunit;

namespace Enterprise.Tests.ClisModel
{
    public class ClisModelTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so WpfOnMono is installed before every test.
        /// </summary>
        public ClisModelTests() => WpfOnMono.Install();

        private static readonly Sex Male = new Sex { Id = 2, Name = "M" };
        private static readonly Sex Female = new Sex { Id = 1, Name = "F" };

        /// <summary>
        /// A fresh object graph is built on each call, so changes made in one test never reach
        /// another; the sire is born in 2015, before the calf's 2020.
        /// </summary>
        private static Animal Calf() => new Animal
        {
            Id = 7, IdStr = "PL00004", Name = "Adam", Sex = Male, SexId = 2, DateOfBirth = new DateTime(2020, 3, 1),
            Race = new Race { Id = 5, Name = "HO" }, Note = "masa 500 kg",
            Dad = new Animal { Id = 1, IdStr = "PL00003", Name = "Edward", Sex = Male, DateOfBirth = new DateTime(2015, 1, 1) },
            Mom = new Animal { Id = 2, IdStr = "PL00002", Name = "Zofia", Sex = Female, Dad = new Animal { IdStr = "PL00001", Name = "Antoni" } },
        };

        /// <summary>
        /// Per these rows, upper-case letters, digits and hyphens pass; lower case and a trailing
        /// space fail the pattern; whitespace only gets its own message; and a null expected value
        /// means no error.
        /// </summary>
        [Theory]
        [InlineData("PL00004", null)]
        [InlineData("123456", null)]
        [InlineData("ABC-DEF-G12345", null)]
        [InlineData("   ", "Animal Id can not be null, empty, or white space")]
        [InlineData("pl00004", "Animal Id does not fit the accepted pattern")]
        [InlineData("PL00004 ", "Animal Id does not fit the accepted pattern")]
        [InlineData("PL00003", "Animal Id and Sire Id can not be the same")]
        public void Animal_IdStrRules(string idStr, string error)
        {
            var animal = Calf();
            animal.IdStr = idStr;
            Assert.Equal(error, animal["IdStr"]);
        }

        [Fact]
        public void Animal_ParentsMustBeOlderAndOfTheirSex()
        {
            var animal = Calf();
            // With no rule failing, Error is an empty string.
            Assert.Equal("", animal.Error);

            // A date of birth equal to the sire's already counts as not younger.
            animal.DateOfBirth = animal.Dad.DateOfBirth;
            // The dam is made male; the message is reported under the calf's "Sex" key.
            animal.Mom.Sex = Male;
            Assert.Equal("animal should be younger than his sire", animal["DateOfBirth"]);
            Assert.Equal("Mother must have female sex.", animal["Sex"]);
            // Error joins the messages with ", ", and the test sorts them so it does not depend on
            // their order.
            Assert.Equal(new[] { "Mother must have female sex.", "animal should be younger than his sire" },
                animal.Error.Split(new[] { ", " }, StringSplitOptions.None).OrderBy(m => m, StringComparer.Ordinal));
        }

        [Theory]
        [InlineData("SPG12", null, null)]
        [InlineData("12", null, "Numer nie pasuje do wzoru (trzy litery, i numer).")]
        [InlineData("SPG12", -1, "Przyjęto przed pobraniem!")]
        public void Sample_LabNrAndDateOrder(string labNr, int? admissionAfterCollection, string error)
        {
            var sample = new Sample { LabNr = labNr, CollectionDate = new DateTime(2015, 3, 5) };
            // Admission is one day after collection unless the row gives an offset; -1 puts it the
            // day before, which triggers the date-order message.
            sample.AdmissionDate = sample.CollectionDate.Value.AddDays(admissionAfterCollection ?? 1);
            Assert.Equal(error ?? "", sample.Error);
            // Per these rows, IsValid is true exactly when Error is empty.
            Assert.Equal(error == null, sample.IsValid);
        }

        [Fact]
        public void Clones_AreDuplicatesUntilADataFieldDiffers_AndAnAnimalNeedsItsId()
        {
            var animal = Calf();
            var clone = (Animal)animal.Clone();
            // The clone shares the parent object rather than copying it.
            Assert.Same(animal.Dad, clone.Dad);
            // A different Id still leaves a duplicate; a different Note does not.
            clone.Id = 99;
            Assert.True(animal.EqualsForDuplicate(clone));
            clone.Note = "masa 510 kg";
            Assert.False(animal.EqualsForDuplicate(clone));

            var sample = new Sample { LabNr = "SPG12", Nr = "DNA1", Animal = animal, CollectionDate = new DateTime(2015, 3, 5) };
            var sampleClone = (Sample)sample.Clone();
            Assert.True(sample.EqualsForDuplicate(sampleClone));
            // Clearing the collection date alone is enough for the samples to differ.
            sampleClone.CollectionDate = null;
            Assert.False(sample.EqualsForDuplicate(sampleClone));

            animal.IdStr = "";
            // With an empty IdStr, ToStringForDuplicate throws a plain Exception.
            Assert.Equal("Animal id data corrupted", Assert.Throws<Exception>(() => animal.ToStringForDuplicate()).Message);
        }

        [Fact]
        public void AnimalsAndSamples_AreTheSameOnlyByTheirOwnIds()
        {
            // Selections (SetProperty) and duplicate look-ups compare with Equals: two animals or
            // samples with other ids of letters and digits are not the same record.
            Assert.NotEqual(Calf(), new Animal { Id = 8, IdStr = "PL00005" });
            // Matching Id and IdStr are enough for equality; the calf's other fields are ignored.
            Assert.Equal(Calf(), new Animal { Id = 7, IdStr = "PL00004" });
            Assert.NotEqual(new Sample { Id = 1, LabNr = "SPG1" }, new Sample { Id = 2, LabNr = "SPG2" });
            // A null LabNr and an empty one hash alike.
            Assert.Equal(new Sample { LabNr = null }.GetHashCode(), new Sample { LabNr = "" }.GetHashCode());
        }

        [Theory]
        [InlineData("AnimalIdEqual", "PL00004", true)]
        [InlineData("AnimalIdEqual", "PL00005", false)]
        [InlineData("AnimalIdGreater", "PL00003", true)]
        [InlineData("AnimalIdLess", "PL00004", false)]
        [InlineData("Sex", "F", false)]
        [InlineData("DamName", "Zof", true)]
        public void AnimalFilter_Criteria(string criterion, string text, bool passes)
        {
            var filter = new AnimalFilter();
            // Each row sets one criterion by property name and leaves the others unset: for
            // example, "PL00003" passes AnimalIdGreater because the calf's id is PL00004, and
            // "Zof", part of the dam's name Zofia, passes DamName.
            typeof(AnimalFilter).GetProperty(criterion).SetValue(filter, text);
            Assert.Equal(passes, filter.Filter(Calf()));
        }

        [Fact]
        public void Animal_ToTableAndDataRow()
        {
            var cells = Calf().ToTable();
            Assert.Equal(17, cells.Length);
            // The last six of the 17 cells are the ids and names of the sire, the dam and the
            // dam's sire.
            Assert.Equal(new[] { "PL00003", "Edward", "PL00002", "Zofia", "PL00001", "Antoni" }, cells.Skip(11));

            var table = new DataTable();
            for (int i = 0; i < 14; i++) table.Columns.Add();
            var row = table.NewRow();
            var animal = Calf();
            animal.DadId = 1;
            // The row takes values as strings (DadId 1 becomes "1" at index 12), and values that
            // are not set come out as DBNull, as at 3 and 13.
            animal.ConvertToDataRow(ref row);
            Assert.Equal("0", row[0]);
            Assert.Equal("PL00004", row[1]);
            Assert.Equal(DBNull.Value, row[3]);
            Assert.Equal("1", row[12]);
            Assert.Equal(DBNull.Value, row[13]);
        }

        /// <summary>
        /// The wizard's ReadTests: ImportTypeStream maps each file row by the fixed test columns,
        /// then Test.FromTable (step 0) fills the test and the ids of its sample and animal.
        /// </summary>
        [Fact]
        public void TestImport_ReadsTheTestsOfACsv()
        {
            var cells = Enumerable.Range(1, 32).Select(i => "").ToArray();
            // The lab number is split over two columns that are read back joined as "SPG12"; the
            // comma in "0,985" is read as a decimal point, and "TAK" sets IsSend.
            cells[2] = "PL00004"; cells[0] = "SPG"; cells[1] = "12"; cells[15] = "2020-05-01"; cells[13] = "0,985";
            cells[19] = "WG0001"; cells[20] = "A01"; cells[22] = "200001"; cells[23] = "R01C01"; cells[31] = "TAK";
            var path = Path.GetTempFileName();
            // The first line holds the header names 1 to 32, and the second line is the one data
            // row.
            File.WriteAllText(path, string.Join(";", Enumerable.Range(1, 32)) + "\n" + string.Join(";", cells) + "\n", Encoding.Default);
            try
            {
                IImportType<Test> importer = new ImportTypeStream<Test>(new TestImportFromCsvHardCoded());
                importer.Initialize(path, ';', 0);
                importer.ReadHeader();
                var test = importer.ReadType();
                // After the single data row, a further read returns null.
                Assert.Null(importer.ReadType());
                importer.Dispose();

                Assert.Equal("SPG12", test.Sample.LabNr);
                Assert.Equal("PL00004", test.Sample.Animal.IdStr);
                Assert.Equal(new DateTime(2020, 5, 1), test.Date);
                Assert.Equal(0.985, test.CallRate);
                Assert.Equal(new[] { "WG0001", "A01", "200001", "R01C01" }, new[] { test.WGPlate, test.PlatePosition, test.Sentrix, test.SentrixPosition });
                Assert.True(test.IsSend);
                // The TestId column is left empty, so the imported test carries this error.
                Assert.Equal("TestId can not be null, empty, or white space", test.Error);
            }
            finally
            {
                File.Delete(path);
            }
        }

        [WpfFact]
        public void ClisCtx_BuildsItsModelWithoutAServer()
        {
            using (var ctx = new ClisCtx("Data Source=localhost;Initial Catalog=ClisModelTest;Integrated Security=True"))
            {
                var edmx = new StringWriter();
                using (var writer = XmlWriter.Create(edmx)) EdmxWriter.WriteEdmx(ctx, writer);
                // Elements are matched by local name so the EDMX namespace does not matter, and
                // Distinct removes types that are listed more than once in the document.
                var conceptual = XDocument.Parse(edmx.ToString()).Descendants().Where(e => e.Name.LocalName == "EntityType").ToList();
                var names = conceptual.Select(e => (string)e.Attribute("Name")).Distinct().OrderBy(n => n);
                Assert.Equal(new[] { "Animal", "Breeder", "ChipType", "MappingCsv", "Quantity", "Race", "RecordLog", "Sample", "SampleStatus", "SampleType", "Sex", "Test" }, names);
                var test = conceptual.First(e => (string)e.Attribute("Name") == "Test");
                // The Test type must carry its TestId key, the SampleId foreign key and the Sample
                // navigation.
                var members = test.Elements().Select(e => (string)e.Attribute("Name")).ToList();
                Assert.Contains("TestId", members);
                Assert.Contains("SampleId", members);
                Assert.Contains("Sample", members);
            }
        }
    }
}
