/*
 * Generic Entity Framework repository wrapping a DbContext and the DbSet for one entity type. One
 * constructor builds and owns a private context from the configured connection strings. The other
 * takes a caller's context and leaves its lifetime to the caller, which Dispose respects. Add,
 * Attach, the state setters and both Delete overloads only change tracking, and nothing reaches
 * the database until SaveChanges.
 */
using VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces;
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Data.Entity;
using System.Data.Entity.Core.EntityClient;
using System.Collections;
using System.Data.Entity.Core.Objects;
using System.Windows;
using System.Windows.Resources;
using System.Linq;
using System.Linq.Expressions;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services
{
    public abstract class RepositoryBase<T> : IRepository<T>, IDisposable where T : class
    {
        public DbContext m_ObjectContext;
        public DbSet<T> m_ObjectSet;

        /// <summary>
        /// If the repository creates and controls the object context's lifetime, make sure
        /// the repository is disposed too
        /// </summary>
        private bool m_UsingSharedObjectContext;

        protected RepositoryBase(Type contextType, string edmName)
        {                 
            // Creates the object context instance
            this.m_ObjectContext = this.CreateObjectContext(contextType, edmName);
            this.m_ObjectSet = this.m_ObjectContext.Set<T>();

            // This context is private, so the repository is responsible for
            // disposal.
            m_UsingSharedObjectContext = false;
        }

        /// <summary>
        /// Marks the context as shared so Dispose will not dispose it.
        /// </summary>
        protected RepositoryBase(DbContext objectContext)
        {
            this.m_ObjectContext = objectContext;
            this.m_ObjectSet = this.m_ObjectContext.Set<T>();
            m_UsingSharedObjectContext = true;
        }

        public void Add(T entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }
            // The entity is tracked as Added and inserted on the next SaveChanges.
            this.m_ObjectSet.Add(entity);
        }

        public void Attach(T entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }
            this.m_ObjectSet.Attach(entity);
        }

        public void EntryStateModified(T entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }
            this.m_ObjectContext.Entry(entity).State = EntityState.Modified;
        }

        public void EntryStateDeleted(T entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }
            this.m_ObjectContext.Entry(entity).State = EntityState.Deleted;
        }

        public void Delete(T entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException("entity");
            }
            // The entity must already be tracked by this context; it is deleted on the next
            // SaveChanges.
            this.m_ObjectSet.Remove(entity);
        }

        public void Delete(Expression<Func<T, bool>> predicate)
        {
            // Matching rows are loaded from the database and each is marked for deletion; an empty
            // match changes nothing.
            var entities = this.m_ObjectSet.Where(predicate);           
            foreach (var item in entities.Select(x => x))
            {
                this.m_ObjectSet.Remove(item);
            }
        }

        public void Dispose()
        {
            // For a shared context disposing is false, so Dispose(bool) returns at once and the
            // caller's context stays usable.
            bool disposing = !m_UsingSharedObjectContext;
            Dispose(disposing);
            GC.SuppressFinalize(this);
        }

        public IQueryable<T> Fetch()
        {
            // Returns the set itself, so callers compose queries that run in the database when
            // enumerated.
            return this.m_ObjectSet;
        }

        public IEnumerable<T> Find(Expression<Func<T, bool>> predicate)
        {
            return this.m_ObjectSet.Where(predicate);
        }

        public T First(Expression<Func<T, bool>> predicate)
        {
            // Throws when nothing matches; Single below also throws when more than one row
            // matches.
            return this.m_ObjectSet.First(predicate);
        }

        public IEnumerable<T> GetAll()
        {
            return this.Fetch().AsEnumerable<T>();
        }

        public void SaveChanges()
        {
            try
            {
                var errors = this.m_ObjectContext.GetValidationErrors();
                this.m_ObjectContext.SaveChanges();
            }
            catch (Exception ex)
            {
                // Save failures are shown in a message box and then rethrown, so callers can
                // tell that nothing was saved.
                MessageBox.Show(ex.Message + "\n" + (ex.InnerException != null ? ex.InnerException.Message : string.Empty));
                throw;
            }
        }

        public void SaveChanges(SaveOptions options)
        {
            // options is not passed on, so this saves like the plain overload but without its
            // message box.
            this.m_ObjectContext.SaveChanges();
        }

        public T Single(Expression<Func<T, bool>> predicate)
        {
            return this.m_ObjectSet.Single(predicate);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!disposing) return;
            // The null check and reset make a second Dispose a no-op.
            if (m_ObjectContext == null) return;
            m_ObjectContext.Dispose();
            m_ObjectContext = null;
        }

        private DbContext CreateObjectContext(Type contextType, string edmName)
        {
            if (edmName == null)
            {
                throw new ArgumentNullException("edmName");
            }
            // Index 1 is the second entry of the configuration's connection strings, read as an
            // entity connection string; edmName is checked for null but not otherwise used.
            ConnectionStringSettingsCollection c = ConfigurationManager.ConnectionStrings;
            EntityConnection conn = null;
            try
            {
                conn = new EntityConnection(c[1].ConnectionString);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            object o = null;
            try
            {
                // Builds contextType through a constructor taking the connection. Failures here
                // and above are shown in a message box rather than thrown, so a failed build
                // returns null.
                o = Activator.CreateInstance(contextType, conn);
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.ToString());
            }

            return o as DbContext;
        }
    }
}
