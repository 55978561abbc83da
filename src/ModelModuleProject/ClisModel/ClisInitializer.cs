using System.Data.Entity;

namespace VELRATOR.ModelModuleProject.ClisModel
{
    /// <summary>
    /// Creates the Clis database from ClisCtx's model, then the stored procedure that
    /// AnimalDAL.LookUpName calls.
    /// </summary>
    public class ClisInitializer : CreateDatabaseIfNotExists<ClisCtx>
    {
        protected override void Seed(ClisCtx ctx)
        {
            ctx.Database.ExecuteSqlCommand(
                "CREATE PROCEDURE GetAnimalName @IdStr varchar(250), @Name nvarchar(250) OUTPUT AS " +
                "SELECT @Name = Name FROM Animals WHERE IdStr = @IdStr");
            base.Seed(ctx);
        }
    }
}
