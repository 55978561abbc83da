/*
 * Reader contract for IStringTableConverter types; the new() constraint lets implementations
 * create each T. Initialize takes a path, a delimiter and a step.
 */
using VELRATOR.ModelModuleProject.Interfaces.TypeBehavior;

namespace VELRATOR.IOModuleProject
{
    public interface IImportType<T> where T : IStringTableConverter, new()
    {
        void Initialize(string path, char delimiter, int step);

        void ReadHeader();
        T ReadType();
        T ReadType(int counter);
        void Dispose();
    }
}
