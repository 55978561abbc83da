/*
 * Asks for one save path, one load path or several load paths, with a settable default directory.
 */
namespace VELRATOR.ServicesModuleProject.Dialog
{
    public interface IPathDialog
    {
        string DefaultDir { get; set; }
        
        string GetSavePath();
        string GetLoadPath();
        string[] GetLoadPaths();
        }

}
