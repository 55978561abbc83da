/*
 * IDialogIO plus settable InputPath and OutputPath held by the implementation.
 */
namespace VELRATOR.CodeGeneratorModuleProject.FileBasedGenerator
{
    public interface IFixedDialog : IDialogIO
    {
        string InputPath { get; set; }
        string OutputPath { get; set; }
    }
}
