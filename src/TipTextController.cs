/*
 * Single-instance text that appears at full opacity when Show is called and then fades out over
 * about three seconds, because Update lowers alpha by a third per second.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class TipTextController : BaseBehaviour
{
    private Text text;

    public static TipTextController Instance { get; private set; }

    protected override void OnAwake()
    {
        base.OnAwake();

        if (Instance != null)
        {
            Destroy(gameObject);
            return;
        }
        Instance = this;

        text = GetComponent<Text>();
        // Starts fully transparent, so nothing is visible until the first Show.
        text.color = new Color(text.color.r, text.color.g, text.color.b, 0);
    }

    protected virtual void Update()
    {
        text.color = new Color(text.color.r, text.color.g, text.color.b, text.color.a - Time.deltaTime / 3);
    }

    public void Show(string text)
    {
        this.text.text = text;
        this.text.color = new Color(this.text.color.r, this.text.color.g, this.text.color.b, 1);
    }
}
