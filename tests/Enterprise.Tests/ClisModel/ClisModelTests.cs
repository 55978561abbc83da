using System;
using System.Data;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using System.Xml;
using VELRATOR.ModelModuleProject.ClisModel;
using Xunit;

namespace Enterprise.Tests.ClisModel
{
    public class ClisModelTests
    {
        private static Sex Male => new Sex { Id = 2, Name = "M" };
        private static Sex Female => new Sex { Id = 1, Name = "F" };

        [Fact]
        public void Probe_AnimalIndexer()
        {
            var a = new Animal { IdStr = "" };
            Assert.Contains(Animal.IdStrEmptyError, a["IdStr"]);
        }

        [Fact]
        public void Probe_SampleIndexer()
        {
            var s = new Sample { LabNr = "SPG12" };
            Assert.Null(s["LabNr"]);
        }

        [Fact]
        public void Probe_SampleError()
        {
            var s = new Sample { LabNr = "12" };
            Assert.NotEqual("", s.Error);
        }

        [Fact]
        public void Probe_AnimalError()
        {
            var a = new Animal { IdStr = "" };
            Assert.NotEqual("", a.Error);
        }

        [Fact]
        public void Probe_EfModel()
        {
            DbConfiguration.Loaded += (s, e) => e.ReplaceService<IManifestTokenResolver>((r, k) => new Fixed());
            using (var ctx = new ClisCtx("Data Source=localhost;Initial Catalog=ClisModelTest;Integrated Security=True"))
            {
                var sw = new StringWriter();
                using (var w = XmlWriter.Create(sw)) EdmxWriter.WriteEdmx(ctx, w);
                Assert.Contains("EntityType Name=\"Test\"", sw.ToString());
            }
        }

        private class Fixed : IManifestTokenResolver { public string ResolveManifestToken(System.Data.Common.DbConnection c) => "2008"; }
    }
}
