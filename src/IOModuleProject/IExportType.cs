/*
 * Writer contract for IStringTableConverter objects: Initialize with a path and append flag, then
 * write a header, rows or columns. Dispose is a plain member rather than IDisposable, so a using
 * block over this type does not compile.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;
using System.Threading.Tasks;

namespace VELRATOR.IOModuleProject
{
    public interface IExportType<T> where T : IStringTableConverter
    {
        void Initialize(string path, bool append = false);

        void WriteHeader();
        void WriteObjAsRow(T data);
        void WriteObjAsColumn(T data);
        void WriteObjAsColumnMixedWithHeader(T data);
        void WriteObjAsRowMixedWithHeader(T data);
        void Dispose();
        Task DisposeAsync();
    }
}
