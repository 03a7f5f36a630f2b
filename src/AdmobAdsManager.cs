/*
 * Wraps the admob plugin's singleton for interstitial ads. Awake initializes the plugin and Start
 * requests the first interstitial. ShowInterstitialAds shows an ad when one is ready, or otherwise
 * starts another load so a later call can show it.
 */
using UnityEngine;
using admob;

public class AdmobAdsManager : MonoBehaviour
{
    public static AdmobAdsManager instance;

    public void LoadInterstitialAds()
    {
        Admob.Instance().loadInterstitial();
    }

    public void ShowInterstitialAds()
    {
        if (Admob.Instance().isInterstitialReady())
        {
            Admob.Instance().showInterstitial();
        }
        else
        {
            Admob.Instance().loadInterstitial();
        }
    }

	private void InitializeAdmob()
	{
        Admob.Instance().initAdmob("ADMOB_AD_UNIT_ID_1", "ADMOB_AD_UNIT_ID_2");
    }

    void Awake()
    {
        // Only the first instance is kept in the static field, but every instance still
        // initializes the plugin in Awake.
        if (instance == null)
        {
            instance = this;
        }

		InitializeAdmob();
    }

    // Use this for initialization
    void Start()
    {
        LoadInterstitialAds();
    }

    // Update is called once per frame
    void Update()
    {

    }
}
