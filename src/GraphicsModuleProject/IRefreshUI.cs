/*
 * Contract for asynchronous UI refresh, plain or with a test model; both methods return Tasks.
 */
using System.Threading.Tasks;

namespace VELRATOR.GraphicsModuleProject
{
    public interface IRefreshUI
    {
        Task RefreshUI();
        Task RefreshUIWithTestModel();
    }
}
