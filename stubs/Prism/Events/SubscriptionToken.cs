// Stand-in for Prism 6 (not served here): only the members this project calls.
namespace Prism.Events
{
    /// <summary>
    /// Identifies one subscription, for Unsubscribe.
    /// </summary>
    public sealed class SubscriptionToken
    {
    }
}
