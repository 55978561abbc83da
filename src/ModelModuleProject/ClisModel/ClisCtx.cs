/*
 * Entity Framework context for animals, samples, tests and their dictionary tables. The static
 * constructor resolves the connection-string name once and registers ClisInitializer. Each
 * instance turns off proxies and lazy loading. The model builder links each Animal to optional Dad
 * and Mom rows in the same table.
 */
namespace VELRATOR.ModelModuleProject.ClisModel
{
    using System;
    using System.Configuration;
    using VELRATOR.ModelModuleProject.CommonModel.DbData;
    using System.Data.Entity;
    using CommonModel;

    public class ClisCtx : ConfigCtx
    {
        /// <summary>
        /// The language runs this once, before the first instance or static member is used, so
        /// every context shares the same configuration name and initializer.
        /// </summary>
        static ClisCtx()
        {
            SetConfigNames("ClisCtx");
            // The resolved name is kept in cnStrNm, which the parameterless constructor feeds back
            // into InitBaseVersion for each new context.
            cnStrNm = InitBaseVersion(null);
            Database.SetInitializer(new ClisInitializer());
        }

        public ClisCtx(string cnStrNm)
            : base(cnStrNm)
        {
            // Without proxies, loaded entities are plain objects, so related rows such as Dad or
            // Mom come back only when loaded explicitly, for example with Include.
            Configuration.ProxyCreationEnabled = false;
            Configuration.LazyLoadingEnabled = false; //Lazy loading is disabled too. Lazy loading will fail because the DbContext will be disposed.
        }

        public ClisCtx()
            : this(InitBaseVersion(cnStrNm))
        {
        }

        /// <summary>
        /// A new context on each read, for one-off queries (e.g. Animal.PotentialMParents).
        /// </summary>
        public static ClisCtx Db => new ClisCtx();

        public DbSet<Animal> Animals { get; set; }
        public DbSet<Sample> Samples { get; set; }
        public DbSet<Test> Tests { get; set; }
        public DbSet<MappingCsv> Mappings { get; set; }
        public DbSet<RecordLog> RecordLog { get; set; }
        public DbSet<Sex> Sexes { get; set; }
        public DbSet<Race> Races { get; set; }
        public DbSet<ChipType> ChipTypes { get; set; }
        public DbSet<Quantity> Quantities { get; set; }
        public DbSet<Breeder> Breeders { get; set; }
        public DbSet<SampleStatus> SampleStatuses { get; set; }
        public DbSet<SampleType> SampleTypes { get; set; }


        /// <summary>
        /// Both parent links are self-references with no inverse collection (WithMany()), so one
        /// animal can parent many without a navigation back. HasOptional lets DadId and MomId stay
        /// empty when a parent is unknown.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Animals      
            modelBuilder.Entity<Animal>()
                .HasOptional(e => e.Dad)
                .WithMany()
                .HasForeignKey(d => d.DadId);

            modelBuilder.Entity<Animal>()
                .HasOptional(e => e.Mom)
                .WithMany()
                .HasForeignKey(d => d.MomId);
        }
    }
}
