/*
 * Reports a shared message type together with any object and an optional extra text.
 */
using VELRATOR.ModelModuleProject.CommonModel;

namespace VELRATOR.ServicesModuleProject.Interfaces
{
    public interface ISharedReportingService
    {
        void Report<T>(SharedMessageType msg, T obj, string optionalMsg = null);
    }
}
