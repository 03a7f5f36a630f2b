/*
 * Drives in-app purchases through the NPBinding billing plugin. Start requests the product list. A
 * successful reply sets a flag, and Purchase_Product does nothing until that flag is set. Purchase
 * results come back through onPurchaseComplete, which reads only the first transaction. That
 * transaction either removes ads or adds coins to GameController, depending on its position in
 * StoreManager.product_IDs, and it can also store an "Ads" flag in PlayerPrefs. Event handlers are
 * attached in OnEnable and removed in OnDisable.
 */
using UnityEngine;
using VoxelBusters.NativePlugins;

public class Billing_Manager : MonoBehaviour
{

    /// <summary>
    /// This flag is set only when OnProductRequestFinish receives a non-null product array, and
    /// nothing resets it.
    /// </summary>
    bool hasProductRequested;

    public static Billing_Manager Instance;

    #region UNITY_CALLBACKS

    void Awake()
    {
        // The field is overwritten on every Awake, so the last instance to wake is the one that
        // stays referenced.
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {

        // The reply arrives asynchronously in OnProductRequestFinish, which OnEnable has already
        // subscribed because Unity calls OnEnable before Start.
        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
    }

    #endregion

    public void BuyItem(BillingProduct _product)
    {
        // For a product that is not yet owned, this method only repeats the product request and
        // does not start a purchase.
        if (NPBinding.Billing.IsProductPurchased(_product.ProductIdentifier))
        {
            // Product already purchased
            return;
        }

        NPBinding.Billing.RequestForBillingProducts(NPSettings.Billing.Products);
    }

    #region Callback

    private void OnDidFinishTransaction(BillingTransaction _transaction)
    {
        if (_transaction != null)
        {
            if (_transaction.VerificationState == eBillingTransactionVerificationState.SUCCESS)
            {
                if (_transaction.TransactionState == eBillingTransactionState.PURCHASED)
                {
                }
            }


        }

    }

    #endregion

    #region BILLING:Callback

    void OnEnable()
    {
        Billing.DidFinishProductsRequestEvent += OnProductRequestFinish;
        Billing.DidReceiveTransactionInfoEvent += onPurchaseComplete;
    }

    void OnDisable()
    {
        Billing.DidFinishProductsRequestEvent -= OnProductRequestFinish;
        Billing.DidReceiveTransactionInfoEvent -= onPurchaseComplete;
    }

    public void Purchase_Product(string ProID)
    {
        // A call made before the product list arrives, or after a failed request, is dropped
        // without a log.
        if (hasProductRequested)
        {
            NPBinding.Billing.BuyProduct(ProID);

            Debug.Log("In Purchase_Product Method " + ProID);
        }

    }



    void OnProductRequestFinish(BillingProduct[] _products, string _error)
    {
        // A null array counts as a failure: the error is logged and the flag stays false. An empty
        // array still sets the flag.
        if (_products != null)
        {
            Debug.Log("Product requested successfully...");
            Debug.Log("Total products = " + _products.Length);
            hasProductRequested = true;

            int productCount = _products.Length;
            int itemsCount = StoreManager.instance.itemList.Count;

            // The product count must match StoreManager's item list. A mismatch is only logged and
            // does not undo the flag.
            if (productCount == itemsCount)
            {
                for (int i = 0; i < productCount; i++)
                {
                }

            }
            else
            {
                Debug.Log("Dev - There is some issue in IAP UI Text or products which are added to the NP Settings");
            }



        }
        else
        {
            Debug.Log("Product request error : " + _error);
        }
    }


    void onPurchaseComplete(BillingTransaction[] _transactions, string _error)
    {

        Debug.Log("Billing transaction finished. Error = " + _error);
        Debug.Log("Billing transaction finished. IsTransitions null = " + (_transactions == null));

        if (_transactions != null)
        {
            Debug.Log("Count of transaction information received = " + _transactions.Length);

            foreach (BillingTransaction _transaction in _transactions)
            {
                Debug.Log("Product Identifier = " + _transaction.ProductIdentifier);
                Debug.Log("Transaction State = " + _transaction.TransactionState);
                Debug.Log("Verification State = " + _transaction.VerificationState);
                Debug.Log("Transaction Date[UTC] = " + _transaction.TransactionDateUTC);
                Debug.Log("Transaction Date[Local] = " + _transaction.TransactionDateLocal);
                Debug.Log("Transaction Identifier = " + _transaction.TransactionIdentifier);
                Debug.Log("Transaction Receipt = " + _transaction.TransactionReceipt);
            }

        }

        // Every transaction is logged first. The method then stops here for a null or empty array,
        // so the code below can safely index element 0.
        if (_transactions == null || _transactions.Length == 0)
        {
            return;
        }

        // Only the first transaction grants rewards, and only when it is verified and its state is
        // PURCHASED, not RESTORED.
        if (_transactions[0].VerificationState == eBillingTransactionVerificationState.SUCCESS)
        {

            if (_transactions[0].TransactionState == eBillingTransactionState.PURCHASED)
            {
                string current_Purchase_ID = _transactions[0].ProductIdentifier.ToString();

                // product_IDs[0] removes ads, and indexes 1 to 5 add 5000, 11000, 50000, 160000 or
                // 400000 coins. For example, buying product_IDs[2] with a balance of 1000 passes
                // 12000 to SetBalanceAmount.
                if (current_Purchase_ID == StoreManager.instance.product_IDs[0])
                {
                    GameController.adsRemoved = true;
                }
                else if (current_Purchase_ID == StoreManager.instance.product_IDs[1])
                {
                    GameController.instance.balanceAmount += 5000;
                    GameController.instance.SetBalanceAmount(GameController.instance.balanceAmount);
                }
                else if (current_Purchase_ID == StoreManager.instance.product_IDs[2])
                {
                    GameController.instance.balanceAmount += 11000;
                    GameController.instance.SetBalanceAmount(GameController.instance.balanceAmount);
                }
                else if (current_Purchase_ID == StoreManager.instance.product_IDs[3])
                {
                    GameController.instance.balanceAmount += 50000;
                    GameController.instance.SetBalanceAmount(GameController.instance.balanceAmount);
                }
                else if (current_Purchase_ID == StoreManager.instance.product_IDs[4])
                {
                    GameController.instance.balanceAmount += 160000;
                    GameController.instance.SetBalanceAmount(GameController.instance.balanceAmount);
                }
                else if (current_Purchase_ID == StoreManager.instance.product_IDs[5])
                {
                    GameController.instance.balanceAmount += 400000;
                    GameController.instance.SetBalanceAmount(GameController.instance.balanceAmount);
                }
            }

        }

        // This check is separate from the coin grant. Any verified PURCHASED or RESTORED first
        // transaction whose identifier differs from the hard-coded string writes Ads=1, and that
        // includes coin packs.
        if (_transactions[0].VerificationState == eBillingTransactionVerificationState.SUCCESS
            && (_transactions[0].TransactionState == eBillingTransactionState.PURCHASED
                || _transactions[0].TransactionState == eBillingTransactionState.RESTORED)
            && _transactions[0].ProductIdentifier != "com.mivevio.edgebalance3d.unlimitedballss")
        {
            PlayerPrefs.SetInt("Ads", 1);


            Debug.Log("1 for Ads are puchased " + PlayerPrefs.GetInt("Ads"));

        }

        // These lines run for any non-empty array, whatever the verification or transaction state.
        Debug.Log("State : " + _transactions[0].TransactionState);

        Debug.Log("ProductID= " + _transactions[0].ProductIdentifier);
        Debug.Log("purchase data =  " + _transactions[0].RawPurchaseData);





    }
    #endregion

    public void RestoreCompletedTransactions()
    {
        // Restored transactions that reach onPurchaseComplete can set only the Ads flag and never
        // add coins.
        NPBinding.Billing.RestoreCompletedTransactions();
    }

}
