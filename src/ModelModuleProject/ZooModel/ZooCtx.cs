/*
 * Entity Framework context with rodent, dog and pitbull sets, set up under the "Zoo" configuration
 * name.
 */
using System.ComponentModel.DataAnnotations.Schema;
using VELRATOR.ModelModuleProject.CommonModel.DbData;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration.Conventions;

namespace VELRATOR.ModelModuleProject.ZooModel
{
    public class ZooCtx : ConfigCtx
    {
        DbSet<Rodent> _Rodents;
        DbSet<Dog> _Dogs;
        DbSet<Pitbull> _Pitbulls;

        /// <summary>
        /// Runs before any constructor, so the parameterless one below reads a cnStrNm already set
        /// here.
        /// </summary>
        static ZooCtx()
        {
            SetConfigNames("Zoo");
            cnStrNm = InitBaseVersion(null);
        }

        public ZooCtx(string cnStrNm) : base(cnStrNm)
        {
            // Entities load as plain objects, and related data loads only when requested
            // explicitly, such as through Include.
            this.Configuration.ProxyCreationEnabled = false;
            this.Configuration.LazyLoadingEnabled = false;
        }

        public ZooCtx() : this(InitBaseVersion(cnStrNm)) { }

        public DbSet<Rodent> Rodents { get => _Rodents; set => _Rodents = value; }
        public DbSet<Dog> Dogs { get => _Dogs; set => _Dogs = value; }
        public DbSet<Pitbull> Pitbulls { get => _Pitbulls; set => _Pitbulls = value; }
    }
}
