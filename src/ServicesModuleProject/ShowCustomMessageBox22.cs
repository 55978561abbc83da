using Prism.Events;
using Prism.Interactivity.InteractionRequest;

namespace VELRATOR.ServicesModuleProject
{
    /// <summary>
    /// Asks the shell to show its custom popup with the confirmation as payload; the Bootstrapper
    /// handles it, view models such as MainViewModelBase publish it.
    /// </summary>
    public class ShowCustomMessageBox22 : PubSubEvent<Confirmation> { }
}
