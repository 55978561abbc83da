/*
 * Declares Prism EventAggregator events as empty subclasses of PubSubEvent<T>. The class is the
 * event's identity, and T is the payload type handed from Publish to each subscriber. Publisher
 * and subscriber must use the same class for a message to arrive.
 */
using Prism.Events;

namespace VELRATOR.PrismModuleProject.AppConfigs.ClisApp.OldVersion
{
    #region UserReview_Events

    /// <summary>
    /// The int payload is passed unchanged to subscribers.
    /// </summary>
    public class ShowImportEvent : PubSubEvent<int> { }
    
    public class HideWizardEvent : PubSubEvent<object> { }

    #endregion

    #region ImportParser_Events

    /// <summary>
    /// Each data grid has its own refresh event, so publishing one refreshes only the subscribers
    /// of that grid's event.
    /// </summary>
    public class RefreshAnimalDataGridEvent : PubSubEvent<object> { }

    public class RefreshSampleDataGridEvent : PubSubEvent<object> { }

    public class RefreshTestDataGridEvent : PubSubEvent<object> { }

    #endregion

    #region ConfirmationPopup_Events

    public class ShowConfirmationPopup : PubSubEvent<object> { }

    public class ShowMessageBox : PubSubEvent<MessagePayload> { }

    /// <summary>
    /// The payload is a Prism Confirmation object that a subscriber can read and set.
    /// </summary>
    public class ShowCustomMessageBox : PubSubEvent<Prism.Interactivity.InteractionRequest.Confirmation> { }

    public class ShowCustomMessageBox2 : PubSubEvent<Prism.Interactivity.InteractionRequest.Confirmation> { }

    /// <summary>The shell's popup (Bootstrapper); ShowCustomMessageBox2 is the wizard's.</summary>
    public class ShowCustomMessageBox22 : PubSubEvent<Prism.Interactivity.InteractionRequest.Confirmation> { }

    #endregion
    
    /// <summary>
    /// Despite its name this is an event, not an ICommand; its bool payload is passed to
    /// subscribers.
    /// </summary>
    public class IsBusyCommand : PubSubEvent<bool> { }

    public class RefreshCommand : PubSubEvent<object> { }

    /// <summary>
    /// Each of the nine selection events is a separate type carrying an int, so a subscriber to one
    /// of them does not receive the others.
    /// </summary>
    public class TVAnimalSelectionChanged : PubSubEvent<int> { }

    public class TVSampleSelectionChanged : PubSubEvent<int> { }

    public class TVTestSelectionChanged : PubSubEvent<int> { }
    
    public class SVAnimalSelectionChanged : PubSubEvent<int> { }

    public class SVSampleSelectionChanged : PubSubEvent<int> { }

    public class SVTestSelectionChanged : PubSubEvent<int> { }

    public class AVAnimalSelectionChanged : PubSubEvent<int> { }

    public class AVSampleSelectionChanged : PubSubEvent<int> { }

    public class AVTestSelectionChanged : PubSubEvent<int> { }

    public class ShowStatusBar : PubSubEvent<int> { }

    public class HideStatusBar : PubSubEvent<object> { }
}
