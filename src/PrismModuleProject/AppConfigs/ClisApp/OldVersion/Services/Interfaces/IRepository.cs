/*
 * Generic repository over an entity class: a queryable Fetch, full enumeration, lookups by
 * expression predicate, add, delete and attach, explicit modified or deleted entry states, saving
 * and disposal. Expression predicates rather than delegates let a LINQ provider translate filters
 * into database queries.
 */
using System;
using System.Data.Entity.Core.Objects;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;
using System.Data.Entity;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion.Services.Interfaces
{
    public interface IRepository<T> : IDisposable where T : class 
    {
        IQueryable<T> Fetch();

        IEnumerable<T> GetAll();

        IEnumerable<T> Find(Expression<Func<T, bool>> predicate);

        T Single(Expression<Func<T, bool>> predicate);

        T First(Expression<Func<T, bool>> predicate);

        void Add(T entity);

        void Delete(T entity);

        void Attach(T entity);

        void EntryStateModified(T entity);

        void EntryStateDeleted(T entity);

        void SaveChanges();

        void SaveChanges(SaveOptions options);
    }
}
