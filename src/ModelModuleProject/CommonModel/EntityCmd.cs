/*
 * Pairs an entity with a DbContext and exposes a Prism command that inserts the entity through
 * DbService. The context is then disposed, so a new Ctx must be assigned before another insert.
 */
namespace VELRATOR.ModelModuleProject.CommonModel
{
    using System;
    using System.ComponentModel.DataAnnotations.Schema;
    using System.Data.Entity;
    using IOModuleProject;
    using Prism.Commands;

    public class EntityCmd<T> where T : class
    {
        public T Entity { get; set; }
        public DbContext Ctx { get; set; }

        [NotMapped]
        public DelegateCommand SingleInsertCommand
        {
            // Each read of this property builds a new DelegateCommand, so a binding that reads the
            // property twice gets two different command objects.
            get { return DelegateCommand.FromAsyncHandler(SingleInsertAsync, CanInsert); }
        }

        private bool CanInsert()
        {
            return true;
        }

        private async System.Threading.Tasks.Task SingleInsertAsync()
        {
            try
            {
                IDbService db = new DbService();
                await db.InsertAsync(Entity, Ctx);
                Ctx.Dispose();
            }
            catch (Exception)
            {

                throw;
            }
            finally
            {
                // The finally block disposes the context whether the insert succeeds or throws.
                Ctx.Dispose();
            }
        }
    }
}
