/*
 * Saves the new record entered through a dialog.
 */
namespace VELRATOR.ModelModuleProject.Interfaces.TypeBehavior
{
    public interface INewDialog
    {
        void SaveNew();
    }
}
