/*
 * Makes a Button on the same object play a click sound through MusicController, using the override
 * clip when one is set and the shared default clip otherwise.
 */
using UnityEngine;
using UnityEngine.UI;

public class OnClickSound : BaseBehaviour
{
    [SerializeField] private AudioClip overrideSound;

    protected override void OnAwake()
    {
        base.OnAwake();
        Button button = GetComponent<Button>();
        // Without a Button nothing is hooked up, and only a log line notes it.
        if (button == null)
        {
            Debug.Log(gameObject + " DOESNT HAVE BUTTON");
            return;
        }
        button.onClick.AddListener(OnClick);
    }

    private void OnClick()
    {
        MusicController.Instance.PlayClipNow(overrideSound == null ? PrefabContainer.Instance.buttonClick : overrideSound, 1f);
    }


}
