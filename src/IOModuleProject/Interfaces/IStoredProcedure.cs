/*
 * Stored procedure contract that runs against a DbContext and returns a List of T.
 */
using System.Collections.Generic;
using System.Data.Entity;

namespace VELRATOR.IOModuleProject.Interfaces
{
    public interface IStoredProcedure
    {
        List<T> Execute<T>(DbContext ctx);
    }
}
