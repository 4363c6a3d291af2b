/*
 * Empty message type; each one received advances AdNetworkManager's interstitial counter.
 */
namespace Advertisement.Msg
{
    public class ConditionInterstitial
    {
    }
}
