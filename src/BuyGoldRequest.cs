/*
 * POSTs a purchase to account/buyGold with the session token, the product id and the store
 * transaction token. The store Product is kept on the request. Its own Send overload wraps the
 * caller's callbacks so each also receives this request, letting a reply be matched to its
 * purchase.
 */
using UnityEngine;
using UnityEngine.Purchasing;

public class BuyGoldRequest : ApiRequest
{
    private const string SESSION_TOKEN = "session_token";
    private const string PRODUCT_ID = "product_id";
    private const string TXN_TOKEN = "txn_token";

    public BuyGoldRequest(string token, string productId, string txn_token, Product product)
    {
        requestData[SESSION_TOKEN] = token;
        requestData[PRODUCT_ID] = productId;
        requestData[TXN_TOKEN] = txn_token;
        Product = product;
    }

    public Product Product { get; private set; }

    public string TxnID
    {
        get
        {
            // Joins product id and transaction token with '#'; for example, "gold_small" and "t1"
            // give "gold_small#t1".
            return (string)requestData[PRODUCT_ID] + "#" + (string)requestData[TXN_TOKEN];
        }
    }

    protected override string NodeAddress
    {
        get
        {
            return "account/buyGold";
        }
    }

    protected override RequestMethodEnum RequestMethod
    {
        get
        {
            return RequestMethodEnum.POST;
        }
    }

    public delegate void ResponseDelegate(SimpleJSON.JSONNode response, BuyGoldRequest request);

    public void Send(ResponseDelegate success = null, ResponseDelegate failure = null)
    {
        Send(
            (json) =>
            {
                if (success != null)
                {
                    success(json, this);
                }
            },
            (json) =>
            {
                if (failure != null)
                {
                    failure(json, this);
                }
            }
        );
    }
}
