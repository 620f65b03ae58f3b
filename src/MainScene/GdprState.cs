/*
 * Manages an ad-consent panel. Start opens it only when the "GDPR" key is absent and writes the
 * key at once, so the panel appears by itself on the first launch only. The two consent choices
 * store AdsState 1 (personalised) or 0 (non-personalised), which both game managers read when
 * requesting ads, and each also requests a matching banner. Every closing action hides the panel
 * and shows again the score, setting and audio buttons that showGdprPanel hides.
 */
using UnityEngine;

public class GdprState : MonoBehaviour {

    public GameObject panel;

    public GameObject scoreButton;
    public GameObject settingButton;
    public GameObject audioButton;

 

    private void Awake()
    {                   
        
    }

    // Use this for initialization
    void Start () {

        //get if it is the first play to show gdpr panel
        if (!PlayerPrefs.HasKey("GDPR"))
        {
            panel.SetActive(true);
            // Saved before any choice is made, so closing the panel without choosing still counts
            // as shown. AdsState then stays unset, and its readers default it to 0.
            PlayerPrefs.SetInt("GDPR", 1);
        }


    }

    //perso ads
    public void showPersoAds()
    {
        PlayerPrefs.SetInt("AdsState", 1);
        AdsManager.instance.RequestBanner();
        panel.SetActive(false);
        scoreButton.SetActive(true);
        settingButton.SetActive(true);
        audioButton.SetActive(true);
    }

    //non perso ads
    public void showNonPersoAds()
    {
        PlayerPrefs.SetInt("AdsState", 0);
        AdsManager.instance.RequestNonPersoBanner();
        panel.SetActive(false);
        scoreButton.SetActive(true);
        settingButton.SetActive(true);
        audioButton.SetActive(true);

    }

    //*************RGPD management
    public void showGdprPanel()
    {
        panel.SetActive(true);
        scoreButton.SetActive(false);
        settingButton.SetActive(false);
        audioButton.SetActive(false);
    }

    public void PrivacyPolicy()
    {
        // Opens the privacy policy address, then closes the panel the same way CloseGdprPanel
        // does.
        Application.OpenURL("https://policy.example/privacy");
        panel.SetActive(false);
        scoreButton.SetActive(true);
        settingButton.SetActive(true);
        audioButton.SetActive(true);
    }

    public void CloseGdprPanel()
    {
        panel.SetActive(false);
        scoreButton.SetActive(true);
        settingButton.SetActive(true);
        audioButton.SetActive(true);
    }
}
