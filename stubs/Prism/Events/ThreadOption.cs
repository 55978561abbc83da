// Stand-in for Prism 6 (not served here): only the members this project calls.
namespace Prism.Events
{
    /// <summary>
    /// Where a subscriber is called when its event is published.
    /// </summary>
    public enum ThreadOption
    {
        /// <summary>On the publishing thread, before Publish returns.</summary>
        PublisherThread,

        /// <summary>Posted to the UI synchronization context (inline when there is none).</summary>
        UIThread,

        /// <summary>On a thread-pool thread.</summary>
        BackgroundThread
    }
}
