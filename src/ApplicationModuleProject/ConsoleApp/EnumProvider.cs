/*
 * Console menu enums: Category has a single value, FileSystem, which names the enum listing three
 * actions.
 */
namespace VELRATOR.ApplicationModuleProject.ConsoleApp
{
    public enum Category
    {
        FileSystem
    }

    public enum FileSystem
    {
        FoldersInDesktopDir,
        DownloadedDocsToDocuments,
        DownloadedImgToImages
    }
}
