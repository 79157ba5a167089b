// Stand-in for Prism (not served here): SubscriptionToken, what Subscribe returns.
namespace Prism.Events
{
    /// <summary>
    /// Names one subscription; each Subscribe call returns a new token, compared by reference.
    /// </summary>
    public sealed class SubscriptionToken
    {
        internal SubscriptionToken()
        {
        }
    }
}
