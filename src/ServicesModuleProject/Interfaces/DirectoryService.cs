namespace VELRATOR.ServicesModuleProject.Interfaces
{
    /// <summary>
    /// Creates the program's folders (C:\Clis with Exports, Log and Report, where the exports,
    /// logs and reports are written) and deletes folders with their contents.
    /// </summary>
    public class DirectoryService : IDirectoryService
    {
        public void ConfigureAppDirectories()
        {
            var config = new FolderConfig();
            config.Paths.AddRange(new[] { @"C:\Clis", @"C:\Clis\Exports", @"C:\Clis\Log", @"C:\Clis\Report" });
            config.Create();
        }

        public void DeleteDirectory(string path)
        {
            var config = new FolderConfig();
            config.Paths.Add(path);
            config.Delete();
        }
    }
}
