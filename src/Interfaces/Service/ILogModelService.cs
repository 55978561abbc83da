/*
 * Log store holding debug and info lines in ObservableCollections, which raise change
 * notifications for bound views.
 */
using System.Collections.ObjectModel;

namespace VELRATOR.Interfaces.Service
{
    public interface ILogModelService
    {
        ObservableCollection<string> DebugLog { get; set; }
        ObservableCollection<string> InfoLog { get; set; }
    }
}
