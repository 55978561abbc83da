using VELRATOR.ModelModuleProject.CommonModel;
using System.Data.Entity;

namespace VELRATOR.ModelModuleProject.InventoryModel
{
    /// <summary>
    /// Implementation of DbContext for control DbSet's
    /// </summary>
    public class InventoryCtx : DbContext
    {
        /// <summary>
        /// The "name=" prefix makes Entity Framework look the value up as a named connection string
        /// in the application config, so InventoryDb must exist there.
        /// </summary>
        public static readonly string localDb = "name=InventoryDb";                               // Local DBMS
        // Constant variable used for specifying configuration details for connecting to database
        public static readonly string connectionStringName = localDb; // Actual DBMS

        //Constructor import connection to database
        public InventoryCtx(string connectionStringName) : base(connectionStringName)
        {
        }

        //Construcror for specifying used DBMS
        public InventoryCtx() : this(connectionStringName)
        {
        }

        /// <summary>
        /// Entity Framework fills these set properties when the context is created, so they are not
        /// null after construction.
        /// </summary>
        public DbSet<Container> Containers { get; set; }
        public DbSet<Item> Items { get; set; }
        public DbSet<Image> Images { get; set; }
    }
}
