/*
 * Seeds the SICtx database right after Entity Framework creates it. It first runs the SQL script
 * files found in the application's base directory, then adds a fixed list of academic titles. It
 * then loads countries, provinces, localities and report fields from CSV files under the current
 * working directory. Each CSV loader reads a header row and keeps reading records until
 * ImportTypeStream returns null, then adds them to the matching set.
 */
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using VELRATOR.IOModuleProject;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    /// <summary>
    /// CreateDatabaseIfNotExists calls Seed only when it has just created the database, so an
    /// existing database is never reseeded.
    /// </summary>
    public class SpeciesIdentificationInitializer : CreateDatabaseIfNotExists<SICtx>
    {
        protected override void Seed(SICtx ctx)
        {
            try
            {
                ExecuteSqlFiles(ctx);

                HardCodedDictionariesSeedMk1(ctx);
                SeedFromFileMk1(ctx);

                SeedFromFileMk2<Province>(@"\ModelModuleProject\CommonModel\DbData\Address\ProvinceData.csv", new ProvinceCsvSequenceHardCoded(), ctx);
                SeedFromFileMk2<Locality>(@"\ModelModuleProject\CommonModel\DbData\Address\LocalityData.csv", new LocalityCsvSequenceHardCoded(), ctx);
                SeedFromFileMk2<ReportField>(@"\ModelModuleProject\CommonModel\DbData\ReportField\ReportFieldsData.csv", new ReportFieldCsvSequenceHardCoded(), ctx);

                base.Seed(ctx);
            }
            catch (System.Exception e)
            {
                // The exception is shown and not rethrown, so startup continues with whatever
                // seeding had already run.
                System.Windows.MessageBox.Show(e.ToString());
            }

        }

        private void ExecuteSqlFiles(SICtx ctx)
        {
            // The "*sql" pattern matches any file name ending in "sql". Sorting by full path makes
            // the file names decide the execution order.
            var fileList = Directory.GetFiles(System.AppDomain.CurrentDomain.BaseDirectory, "*sql").OrderBy(x => x);
            foreach (var file in fileList)
            {
                ctx.Database.ExecuteSqlCommand(File.ReadAllText(file));
            }
        }

        private static void HardCodedDictionariesSeedMk1(CMCtx ctx)
        {
            IList<Title> titles = new List<Title>();
            titles.Add(new Title { NamePL = "inż.", NameEn = "engineer's degree" });
            titles.Add(new Title { NamePL = "mgr", NameEn = "MSc" });
            titles.Add(new Title { NamePL = "mgr inż.", NameEn = "MScEng" });
            titles.Add(new Title { NamePL = "prof", NameEn = "Prof" });
            titles.Add(new Title { NamePL = "dr", NameEn = "PhD." });

            foreach (var t in titles)
                ctx.Title.Add(t);
        }

        private static void SeedFromFileMk1(CMCtx ctx)
        {
            ImportTypeStream<Country> istream = new ImportTypeStream<Country>(new CountryCsvSequenceHardCoded());

            // The CSV path is built from the working directory, not the base directory used for
            // the SQL scripts, so seeding depends on where the process was started.
            string path = System.Environment.CurrentDirectory;
            string ppath = path + @"\ModelModuleProject\CommonModel\DbData\Address\CountryData.csv";
            istream.Initialize(ppath, ',', 0);

            int rankID = 0;
            istream.ReadHeader();

            List<Country> temporaryList = new List<Country>();
            Country currentEntry;
            while ((currentEntry = istream.ReadType()) != null)
            {
                temporaryList.Add(currentEntry);
                rankID++;
            }

            foreach (Country e in temporaryList)
                ctx.Country.Add(e);
        }

        private static void SeedFromFileMk2<T>(string ppath, IImportDefinitionService def, CMCtx ctx) where T : class, IStringTableConverter, new()

        {
            ImportTypeStream<T> istream = new ImportTypeStream<T>(def);
            // The relative path must start with a backslash because it is appended directly, e.g.
            // "C:\app" + "\ModelModuleProject\..." gives "C:\app\ModelModuleProject\...".
            ppath = System.Environment.CurrentDirectory + ppath;
            istream.Initialize(ppath, ',', 0);


            int rankID = 0;
            istream.ReadHeader();
            List<T> temporaryList = new List<T>();
            T currentEntry;
            while ((currentEntry = istream.ReadType()) != null)
            {
                temporaryList.Add(currentEntry);
                rankID++;
            }

            foreach (T e in temporaryList)
                ctx.Set<T>().Add(e);
        }

    }
}
