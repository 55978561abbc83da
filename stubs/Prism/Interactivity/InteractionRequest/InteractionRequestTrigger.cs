// Stand-in for Prism 6 (not served here): only the members this project calls.
using System.Windows.Interactivity;

namespace Prism.Interactivity.InteractionRequest
{
    /// <summary>
    /// A trigger on the Raised event of the interaction request given as SourceObject: its actions
    /// get the InteractionRequestedEventArgs.
    /// </summary>
    public class InteractionRequestTrigger : EventTrigger
    {
        public InteractionRequestTrigger()
        {
            EventName = "Raised";
        }
    }
}
