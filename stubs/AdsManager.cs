// Stand-in of the ad network's manager (not the ad network): it shows no ads. It keeps which banner
// and interstitial it holds ("perso", "non-perso" or none) and prints one line for each call.
using UnityEngine;

public class AdsManager : MonoBehaviour {

    public string banner;
    public string interstitial;
    public string interstitialShown;

    public static AdsManager instance { get; set; }

    private void Awake()
    {
        if (instance != null) { Destroy(gameObject); return; }
        instance = this;
        DontDestroyOnLoad(gameObject);
    }

    public void RequestBanner() { banner = Say("banner loaded", "perso"); }
    public void RequestNonPersoBanner() { banner = Say("banner loaded", "non-perso"); }
    public void DestroyBanner() { banner = Say("banner destroyed", null); }
    public void RequestInterstitial() { interstitial = Say("interstitial loaded", "perso"); }
    public void RequestNonPersoInterstitial() { interstitial = Say("interstitial loaded", "non-perso"); }
    public void DestroyInterstitial() { interstitial = Say("interstitial destroyed", null); }

    public void ShowInterstitial()
    {
        if (interstitial == null) { Say("no interstitial loaded to show", null); return; }
        interstitialShown = Say("interstitial shown", interstitial);
        interstitial = null;
    }

    string Say(string what, string kind)
    {
        System.Console.WriteLine("ads: " + what + (kind == null ? "" : ": " + kind));
        return kind;
    }
}
