/*
 * Base for dialogs that send one API request. SendRequest disables the buttons and shows the
 * loading indicator, takes the request from the subclass and sends it; either callback re-enables
 * the controls. Success goes to the subclass's OnResponseImpl, while a failure shows a warning
 * taken from the error response or from GetErrorMessage. Update also lets Tab move focus between
 * selectables.
 */
using SimpleJSON;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class RequestDialog : BaseBehaviour
{
    [SerializeField] private GameObject warningRoot;
    [SerializeField] private Text warningText;

    [SerializeField, Space] private Button[] buttons;
    [SerializeField] private Button actionButton;

    [SerializeField] private GameObject loadingIndicator;

    protected override void OnAwake()
    {
        base.OnAwake();
        warningRoot.SetActive(false);
        loadingIndicator.SetActive(false);
    }

    protected virtual void Update()
    {
        // Tab tries the selectable to the right, then the one below. If neither exists, it walks
        // upward to the topmost selectable, so focus wraps back to the start of the column.
        if (Input.GetKeyDown(KeyCode.Tab) && EventSystem.current.currentSelectedGameObject != null)
        {
            var selectable = EventSystem.current.currentSelectedGameObject.GetComponent<Selectable>();

            var newSelectable = selectable.FindSelectableOnRight();
            if (newSelectable == null)
                newSelectable = selectable.FindSelectableOnDown();
            if (newSelectable == null)
                while (selectable != null)
                {
                    if (selectable != null)
                        newSelectable = selectable;
                    selectable = selectable.FindSelectableOnUp();
                }

            if (newSelectable != null)
            {
                // Simulating a pointer click activates an input field for typing instead of only
                // highlighting it.
                InputField inputField = newSelectable.GetComponent<InputField>();
                if (inputField != null) inputField.OnPointerClick(new PointerEventData(EventSystem.current));

                EventSystem.current.SetSelectedGameObject(newSelectable.gameObject);
            }
        }
    }

    protected void SetEnabled(bool enabled)
    {
        // Disabling also clears any earlier warning. Enabling leaves a warning visible, which
        // OnError relies on when it re-enables the controls after showing one.
        if (!enabled)
            warningRoot.SetActive(false);

        loadingIndicator.SetActive(!enabled);

        foreach (Button button in buttons)
            button.interactable = enabled;

        actionButton.interactable = enabled;
    }

    public void SendRequest()
    {
        SetEnabled(false);

        var request = GetRequest();

        request.Send(OnResponse, OnError);
    }

    protected abstract ApiRequest GetRequest();

    protected virtual void OnWillSendRequest()
    {
    }

    private void OnResponse(JSONNode response)
    {
        OnResponseImpl(response);
        SetEnabled(true);
    }

    protected void SetWarningMessage(string warning)
    {
        warningText.text = warning;
        warningRoot.SetActive(true);
    }

    protected abstract void OnResponseImpl(JSONNode response);

    protected virtual string GetErrorMessage(JSONNode error)
    {
        return "Something broke, check your connection and try again later.";
    }

    protected virtual void OnError(JSONNode data)
    {
        string message = null;

        if (data == null)
            message = "Something broke, check your connection and try again later.";
        else if (data["error"] != null)
        {
            // Only 4xx errors with a non-empty message show the server's text. For example, code
            // 404 with a message shows that message, while code 500 falls back to GetErrorMessage.
            int code = data["error"]["code"].AsInt;
            if (code >= 400 && code < 500 && data["error"]["message"] != string.Empty)
                message = data["error"]["message"];
        }


        if (message == null)
            message = GetErrorMessage(data);

        warningText.text = message;
        warningRoot.SetActive(true);

        SetEnabled(true);
    }
}
