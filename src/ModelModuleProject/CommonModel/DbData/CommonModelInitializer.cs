/*
 * Fills a newly created common-model database with reference data: three fixed academic titles,
 * then countries, provinces and localities read from comma-separated files. Seed runs these steps
 * in that order, and each step only adds rows to the context. The CreateDatabaseIfNotExists base
 * runs Seed only when it has just created the database, and it saves the added rows after Seed
 * returns. Each CSV loader builds an ImportTypeStream, reads the header row, then pulls typed rows
 * until ReadType returns null.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using VELRATOR.IOModuleProject;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public class CommonModelInitializer : CreateDatabaseIfNotExists<CMCtx>
    {
        protected override void Seed(CMCtx ctx)

        {
            HardCodedSeedMk1(ctx);
            SeedFromFileMk1(ctx);
            SeedFromFileMk2<Province>("\\ModelModuleProject\\CommonModel\\DbData\\Address\\ProvinceData.csv",
                                      new ProvinceCsvSequenceHardCoded(), ctx);
            SeedFromFileMk2<Locality>("\\ModelModuleProject\\CommonModel\\DbData\\Address\\LocalityData.csv",
                                      new LocalityCsvSequenceHardCoded(), ctx);

            base.Seed(ctx);
        }

        private static void HardCodedSeedMk1(CMCtx ctx)

        {
            IList<Title> titles = new List<Title>();

            titles.Add(new Title {NamePL = "Mgr", NameEn = "M.Sc."});

            titles.Add(new Title {NamePL = "Prof", NameEn = "Prof"});

            titles.Add(new Title {NamePL = "Dr", NameEn = "PhD."});

            foreach (var title in titles) ctx.Title.Add(title);
        }
            

        private static void SeedFromFileMk1(CMCtx ctx)

        {
            var importTypeStream = new ImportTypeStream<Country>(new CountryCsvSequenceHardCoded());

            // The path is built on Environment.CurrentDirectory, so seeding finds the file only
            // when the process runs from a folder that contains ModelModuleProject.
            var dir = Environment.CurrentDirectory + "\\ModelModuleProject\\CommonModel\\DbData\\Address\\CountryData.csv";

            importTypeStream.Initialize(dir, ',', 0);
            importTypeStream.ReadHeader();

            var i = 0;
            var list = new List<Country>();
            Country type;
            // A null from ReadType ends the loop, and every row is held in the list before any of
            // them is added to the context.
            while ((type = importTypeStream.ReadType()) != null)
            {
                list.Add(type);
                i++;
            }

            foreach (var item in list) ctx.Country.Add(item);
        }

        /// <summary>
        /// Generic form of the country loader: T must build itself from a string table and have a
        /// parameterless constructor, and ctx.Set&lt;T&gt;() sends the rows to T's own set.
        /// </summary>
        private static void SeedFromFileMk2<T>(String ppath, IImportDefinitionService def, CMCtx ctx) where T : class, Interfaces.TypeBehavior.IStringTableConverter, new()

        {
            var importTypeStream = new ImportTypeStream<T>(def);

            var dir = Environment.CurrentDirectory + ppath;

            importTypeStream.Initialize(dir, ',', 0);
            importTypeStream.ReadHeader();

            var i = 0;
            var list = new List<T>();
            T type;
            while ((type = importTypeStream.ReadType()) != null)
            {
                list.Add(type);
                i++;
            }

            foreach (var item in list) ctx.Set<T>().Add(item);
        }
    }
}
