using UnityEngine;
using UnityEngine.Purchasing;

/// <summary>
/// The game's store listener. It initialises purchasing with the coin products and reports each
/// completed purchase to the backend with a BuyGoldRequest; the gold is added once the backend
/// accepts the transaction.
/// </summary>
public class Purchaser : BaseBehaviour, IStoreListener
{
    [SerializeField]
    private string[] productIds;

    private static Purchaser instance;
    public static Purchaser Instance { get { return instance; } }

    private IStoreController storeController;

    public bool IsInitialized { get { return storeController != null; } }

    protected override void OnAwake()
    {
        base.OnAwake();
        instance = this;
    }

    protected override void OnStart()
    {
        base.OnStart();
        var builder = ConfigurationBuilder.Instance(StandardPurchasingModule.Instance());
        foreach (string productId in productIds)
        {
            builder.AddProduct(productId, ProductType.Consumable);
        }
        UnityPurchasing.Initialize(this, builder);
    }

    public Product GetProduct(string productId)
    {
        return storeController.products.WithID(productId);
    }

    public void BuyProductID(string productId)
    {
        if (!IsInitialized)
        {
            ErrorWindow.Instance.Show("The store is not available right now.");
            return;
        }
        storeController.InitiatePurchase(productId);
    }

    public void OnInitialized(IStoreController controller, IExtensionProvider extensions)
    {
        storeController = controller;
    }

    public void OnInitializeFailed(InitializationFailureReason error)
    {
        Debug.LogError("Purchasing failed to initialize: " + error);
    }

    /// <summary>
    /// The purchase stays pending until the backend has credited the gold, so an interrupted report
    /// is delivered again at the next start.
    /// </summary>
    public PurchaseProcessingResult ProcessPurchase(PurchaseEventArgs e)
    {
        Product product = e.purchasedProduct;
        new BuyGoldRequest(PlayerInfo.Instance.SessionToken, product.definition.id, product.transactionID, product).Send(OnGoldBought, OnGoldNotBought);
        return PurchaseProcessingResult.Pending;
    }

    private void OnGoldBought(SimpleJSON.JSONNode response, BuyGoldRequest request)
    {
        PlayerInfo.Instance.Gold = response["gold"].AsInt;
        storeController.ConfirmPendingPurchase(request.Product);
    }

    private void OnGoldNotBought(SimpleJSON.JSONNode response, BuyGoldRequest request)
    {
        ErrorWindow.Instance.Show("The purchase " + request.TxnID + " could not be credited.");
    }

    public void OnPurchaseFailed(Product product, PurchaseFailureReason failureReason)
    {
        Debug.Log("Purchase of " + (product == null ? "an unknown product" : product.definition.id) + " failed: " + failureReason);
        ErrorWindow.Instance.Show("The purchase was not completed.");
    }
}
