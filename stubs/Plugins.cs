// Stand-ins for the outside code the scripts call and this machine can't have: DOTween (tweening),
// the AdMob, Chartboost and Unity Ads networks, VoxelBusters' billing (in-app purchases), device
// notifications and Facebook sharing. None of them does the service's work: the ads, notifications
// and sharing only say through Debug.Log what they were asked, and billing answers every purchase
// unpaid. Only the members the scripts call are here.
using System;
using UnityEngine;

namespace DG.Tweening
{
    public static class ShortcutExtensions
    {
        // Animation is rendering: the scale is left as a finished punch leaves it.
        public static void DOPunchScale(this Transform target, Vector3 punch, float duration, int vibrato, float elasticity) { }
    }
}

namespace admob
{
    public class Admob
    {
        static readonly Admob admob = new Admob();
        bool interstitialReady;

        public static Admob Instance() => admob;
        public void initAdmob(string bannerId, string interstitialId) => Debug.Log("AdMob: init " + interstitialId);
        public bool isInterstitialReady() => interstitialReady;

        public void loadInterstitial()
        {
            interstitialReady = true;
            Debug.Log("AdMob: load interstitial");
        }

        public void showInterstitial()
        {
            interstitialReady = false;
            Debug.Log("AdMob: show interstitial");
        }
    }
}

public class ChartboostManager : MonoBehaviour
{
    public static ChartboostManager instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void CacheChartboostInterstitialAds() => Debug.Log("Chartboost: cache interstitial");
    public void ShowChartboostInterstitialAds() => Debug.Log("Chartboost: show interstitial");
}

public class UnityAdsManager : MonoBehaviour
{
    public static UnityAdsManager instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void DisplayUnityAd() => Debug.Log("Unity Ads: show ad");
}

public class LocalNotificationManager : MonoBehaviour
{
    public static LocalNotificationManager instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void schedule_Local_Notification() => Debug.Log("Notification: schedule local notification");
}

public class SocialSharing : MonoBehaviour
{
    public static SocialSharing instance;

    void Awake()
    {
        if (instance == null)
        {
            instance = this;
        }
    }

    public void ShareOnFacebook() => Debug.Log("Sharing: share on Facebook");
}

namespace VoxelBusters.NativePlugins
{
    public enum eBillingTransactionState { PURCHASED, FAILED, RESTORED }

    public enum eBillingTransactionVerificationState { SUCCESS, FAILED }

    public class BillingProduct
    {
        public string ProductIdentifier;
    }

    public class BillingTransaction
    {
        public string ProductIdentifier;
        public eBillingTransactionState TransactionState;
        public eBillingTransactionVerificationState VerificationState;
        public DateTime TransactionDateUTC;
        public DateTime TransactionDateLocal;
        public string TransactionIdentifier;
        public string TransactionReceipt;
        public string RawPurchaseData;
    }

    public class BillingSettings
    {
        public BillingProduct[] Products;
    }

    public static class NPSettings
    {
        public static BillingSettings Billing = new BillingSettings();
    }

    public static class NPBinding
    {
        public static Billing Billing = new Billing();
    }

    /// <summary>A store that nobody pays at: every purchase comes back unpaid and nothing is restored.</summary>
    public class Billing
    {
        public static event Action<BillingProduct[], string> DidFinishProductsRequestEvent;
        public static event Action<BillingTransaction[], string> DidReceiveTransactionInfoEvent;
        bool payNextPurchase;

        /// <summary>For tests alone: the next purchase comes back paid. No project code calls it.</summary>
        public void PayNextPurchaseInTest() => payNextPurchase = true;

        public void RequestForBillingProducts(BillingProduct[] products) => DidFinishProductsRequestEvent?.Invoke(products, null);

        public bool IsProductPurchased(string productIdentifier) => false;

        public void BuyProduct(string productIdentifier)
        {
            bool paid = payNextPurchase;
            payNextPurchase = false;
            var state = paid ? eBillingTransactionState.PURCHASED : eBillingTransactionState.FAILED;
            Debug.Log("Billing: buy " + productIdentifier + ", " + state);
            DidReceiveTransactionInfoEvent?.Invoke(new[] { new BillingTransaction {
                ProductIdentifier = productIdentifier, TransactionState = state, TransactionDateUTC = DateTime.UtcNow,
                TransactionDateLocal = DateTime.Now,
                VerificationState = paid ? eBillingTransactionVerificationState.SUCCESS : eBillingTransactionVerificationState.FAILED } },
                paid ? null : "not paid");
        }

        public void RestoreCompletedTransactions() => DidReceiveTransactionInfoEvent?.Invoke(new BillingTransaction[0], null);
    }
}
