/*
 * Root of the news view. On start it requests the news, showing a loading indicator and clearing
 * any old rows. On success, assigning NewsResponse makes the base class build all nested rows
 * under newsRoot. On failure only the error view is shown.
 */
using SimpleJSON;
using UnityEngine;

public class NewsController : BaseNewsController
{
    [SerializeField] private GameObject newsRoot;
    [SerializeField] private GameObject loadingIndicator;
    [SerializeField] private GameObject errorView;

    protected override void OnStart()
    {
        base.OnStart();
        SendRequest();
    }

    /// <summary>
    /// Redirects child rows into newsRoot instead of this object's own transform.
    /// </summary>
    protected override Transform ContentTransform { get { return newsRoot.transform; } }

    /// <summary>
    /// Public so it can be called again after a failure. Each call removes the previous rows before
    /// requesting.
    /// </summary>
    public void SendRequest()
    {
        foreach (Transform n in newsRoot.transform)
        {
            Destroy(n.gameObject);
        }
        newsRoot.SetActive(false);
        loadingIndicator.SetActive(true);
        errorView.SetActive(false);

        GetNewsRequest req = new GetNewsRequest();
        req.Send(OnRequestSuccess, OnRequestFail);
    }

    private void OnRequestSuccess(JSONNode data)
    {
        // Building the rows happens inside this assignment, before newsRoot is shown.
        NewsResponse = new NewsResponse(data);

        newsRoot.SetActive(true);
        loadingIndicator.SetActive(false);
    }

    private void OnRequestFail(JSONNode data)
    {
        newsRoot.SetActive(false);
        loadingIndicator.SetActive(false);
        errorView.SetActive(true);
    }

    /// <summary>
    /// The root itself has no fields to fill; only its nested items produce rows.
    /// </summary>
    public override void OnNewsResponseSet()
    {
    }

}
