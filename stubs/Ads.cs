// Stand-ins for the ad services (interstitial ads and cross-promotion): they show no ad, they only log
// the request. Like the services' own objects, each keeps itself across scene loads.
using UnityEngine;

public class AdsInappManager : MonoBehaviour
{
    void Awake() { DontDestroyOnLoad(gameObject); }

    public void showInterstitialAd() { Debug.Log("ad stand-in: interstitial ad asked for"); }
}

public class CrossPromotion : MonoBehaviour
{
    void Awake() { DontDestroyOnLoad(gameObject); }

    public void showCPInterstatial() { Debug.Log("ad stand-in: cross-promotion ad asked for"); }
}
