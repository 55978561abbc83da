/*
 * Entity Framework context that reads its connection from config and adds no custom model mapping.
 */
using System.Data.Entity;
namespace VELRATOR.ModelModuleProject.CsnpModel
{
    public class CsnpCtx : DbContext
    {
        /// <summary>
        /// The name= form makes Entity Framework require this connection string entry in the config
        /// file.
        /// </summary>
        public CsnpCtx()
            : base("name=CsnpConnectionString")
        {        
        }
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
        }
    }
}
