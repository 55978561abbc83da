/*
 * Entity Framework context for species identification that extends the common context with sets
 * for samples, sample-person links, expertises, and DNA orders and results. The static constructor
 * runs once, before any instance exists, and sets the shared connection config to the "SI" names.
 * The parameterless constructor then passes the stored name back through InitBaseVersion.
 * TestMultipleConnections starts four threads, and each one opens its own context, adds 100 people
 * and saves them.
 */
using Unity;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using Prism.Logging;
using Prism.Unity;
using System;
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;
using System.Threading;
using System.Windows;

namespace VELRATOR.ModelModuleProject.SpeciesIdentification
{
    public class SICtx : CommonModel.DbData.CMCtx
    {
        static SICtx()

        {
            CommonModel.DbData.ConfigCtx.SetConfigNames("SI");
            CommonModel.DbData.ConfigCtx.cnStrNm = CommonModel.DbData.ConfigCtx.InitBaseVersion(null);
        }

        public SICtx(String cnStrNm) : base(cnStrNm)

        {
            // With proxies and lazy loading turned off, entities are plain objects, and related
            // data loads only when a query asks for it.
            Configuration.ProxyCreationEnabled = false;
            Configuration.LazyLoadingEnabled = false;

            Database.SetInitializer<SICtx>(new SpeciesIdentificationInitializer());
        }

        public SICtx() : this(CommonModel.DbData.ConfigCtx.InitBaseVersion(CommonModel.DbData.ConfigCtx.cnStrNm))
        {
        }

        public DbSet<Sample> Sample { get; set; }

        public DbSet<SamplePerson> SamplePerson { get; set; }

        public DbSet<Expertise> Expertise { get; set; }
        public DbSet<OrderedDNA> OrderedDNA { get; set; }
        public DbSet<ResultDNA> ResultDNA { get; set; }
        public DbSet<CommonModel.DbData.ReportField> ReportField { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)

        {
            // SamplePerson has no single key: the pair of SampleId and PersonId identifies a row.
            modelBuilder.Entity<SamplePerson>().HasKey(c => new {c.SampleId, c.PersonId});
        }

        public static void TestMultipleConnections()
        {
            try
            {
                Thread[] myThreadArray = new System.Threading.Thread[4];

                for (int i = 0; i < 4; i++)
                {
                    int temp = i;
                    myThreadArray[i] = new System.Threading.Thread(() => CallService(temp));

                    myThreadArray[i].Start();
                }
            }
            catch (System.Exception e)
            {
                MessageBox.Show(e.ToString());
            }
        }


        private static void CallService(Int32 temp)
        {
            // Each thread builds its own context because a DbContext instance is not meant to be
            // shared across threads, and all 100 inserts go out in one SaveChanges.
            using (SICtx ctx = new SICtx("SILocalDb"))
            {
                for (Int32 i = 0; i < 100; i++)
                {
                    Person p = new Person() {Name = "Max"};
                    ctx.Person.Add(p);
                }
                
                ctx.SaveChanges();
            }
        }
    }
}
