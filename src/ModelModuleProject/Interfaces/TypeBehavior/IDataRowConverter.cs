/*
 * Two-way DataRow conversion; the by-ref row lets implementations replace the caller's row.
 */
using System.Data;

namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface IDataRowConverter
    {
        void ConvertToDataRow(ref DataRow newRow);

        void ConvertFromDataRow();
    }
}
