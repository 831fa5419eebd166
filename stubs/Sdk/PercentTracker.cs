// Stand-in for Percent's event tracker SDK (Percent.Event.PercentTracker). It is not the real SDK:
// nothing is sent; it counts the calls and writes them to the log.
using UnityEngine;

namespace Percent.Event
{
    public class PercentTracker : MonoBehaviour
    {
        public int seeAdsInterstitialCount;

        public void triggerSeeAdsInterstitial()
        {
            seeAdsInterstitialCount++;
            Debug.Log("PercentTracker (stand-in): seeAdsInterstitial " + seeAdsInterstitialCount);
        }
    }
}
