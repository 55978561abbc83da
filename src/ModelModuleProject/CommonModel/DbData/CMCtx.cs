/*
 * Defines the database context for the "CM" connection names and its entity sets. The static
 * constructor runs after the ConfigCtx static constructor, which it triggers through
 * SetConfigNames, so the shared connection names end up as the "CM" set. Each instance turns off
 * proxies and lazy loading, so related rows load only when a query includes them.
 */
using System.Data.Entity;

namespace VELRATOR.ModelModuleProject.CommonModel.DbData
{
    public abstract class CMCtx : ConfigCtx
    {
        static CMCtx()
        {
            SetConfigNames("CM");
            cnStrNm = InitBaseVersion();
        }

        /// <summary>
        /// A non-null name passed here is also stored as the shared default that the parameterless
        /// constructor uses later.
        /// </summary>
        public CMCtx(string cnStrNm) : base(InitBaseVersion(cnStrNm))
        {
            Configuration.ProxyCreationEnabled = false;
            Configuration.LazyLoadingEnabled = false;
            // The timeout is in seconds and repeats the base constructor's setting.
            Database.CommandTimeout = 150;
        }

        /// <summary>
        /// Passes the shared name; if it is still null, InitBaseVersion picks one from the
        /// application type.
        /// </summary>
        public CMCtx() : this(InitBaseVersion(cnStrNm)) { }

        public DbSet<Country> Country { get; set; }
        public DbSet<Province> Province { get; set; }
        public DbSet<Locality> Locality { get; set; }
        public DbSet<Address> Address { get; set; }
        public DbSet<Title> Title { get; set; }
        public DbSet<Institution> Institution { get; set; }
        public DbSet<Person> Person { get; set; }
        public DbSet<Note> Note { get; set; }
        public DbSet<Norm> Norm { get; set; }
        public DbSet<Form> Form { get; set; }
        public DbSet<RecordLog> RecordLog { get; set; }

        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            // Address gets an optional Correspondence reference held in CorrespondenceId, with no
            // collection on the other side.
            modelBuilder.Entity<Address>()
              .HasOptional(e => e.Correspondence)
              .WithMany()
              .HasForeignKey(d => d.CorrespondenceId);
        }
    }
}
