using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Reflection;
using VELRATOR.ModelModuleProject;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using VELRATOR.ModelModuleProject.SpeciesIdentification;
using Xunit;

namespace Enterprise.Tests.Model
{
    /// <summary>
    /// The seed files the build copies beside the program, read by SpeciesIdentificationInitializer's
    /// own SeedFromFileMk2 from the current directory, as Seed does when the SI database is created.
    /// </summary>
    public class SeedFileTests
    {
        public SeedFileTests() => WpfOnMono.Install();

        /// <summary>The entities the seed adds to its context; no database is reached.</summary>
        private sealed class SeedCtx : CMCtx
        {
            public readonly List<object> Added = new List<object>();

            public SeedCtx() : base("Data Source=(none);Initial Catalog=SeedFileTests") { }

            public override DbSet<T> Set<T>() => new AddedSet<T>(Added);
        }

        private sealed class AddedSet<T> : DbSet<T> where T : class
        {
            private readonly List<object> added;

            public AddedSet(List<object> added) { this.added = added; }

            public override T Add(T entity)
            {
                added.Add(entity);
                return entity;
            }
        }

        private static List<T> Seed<T>(string path, AImportFormat sequence)
        {
            var directory = Environment.CurrentDirectory;
            Environment.CurrentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            try
            {
                var ctx = new SeedCtx();
                typeof(SpeciesIdentificationInitializer).GetMethod("SeedFromFileMk2", BindingFlags.NonPublic | BindingFlags.Static)
                    .MakeGenericMethod(typeof(T)).Invoke(null, new object[] { path, sequence, ctx });
                return ctx.Added.Cast<T>().ToList();
            }
            finally
            {
                Environment.CurrentDirectory = directory;
            }
        }

        [Fact]
        public void ReportFieldsSeed_GivesTheParametersTheSampleReportSets()
        {
            var fields = Seed<ReportField>(@"\ModelModuleProject\CommonModel\DbData\ReportField\ReportFieldsData.csv", new ReportFieldCsvSequenceHardCoded());

            // ReportView.SetReportParameters looks these four up by name.
            Assert.Equal(new[] { "NAGŁÓWEK", "ADRES", "FORMULARZ", "NORMA" }, fields.Select(f => f.Name));
            // In the file "\." stands for a comma and "\n" for a line break.
            Assert.Equal("ul. Lipowa 1, 00-001 Balice\ntel. +48 00 000 00 01, faks +48 0-00 000 00 03", fields[1].Text);
        }

        [Fact]
        public void AddressSeeds_HoldThePlacesTheDemoDataLooksUp()
        {
            // TestData finds the demo addresses' province and localities by these names.
            Assert.Contains("MAŁOPOLSKIE", Seed<Province>(@"\ModelModuleProject\CommonModel\DbData\Address\ProvinceData.csv", new ProvinceCsvSequenceHardCoded()).Select(p => p.Name));
            var localities = Seed<Locality>(@"\ModelModuleProject\CommonModel\DbData\Address\LocalityData.csv", new LocalityCsvSequenceHardCoded()).Select(l => l.Name).ToList();
            Assert.Contains("BALICE", localities);
            Assert.Contains("KRAKÓW", localities);
        }
    }
}
