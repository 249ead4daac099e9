/*
 * Shows a portrait and a line of text by scaling this object to one, and hides it by scaling to
 * zero. Hide calls within one second of a Show are ignored.
 */
using UnityEngine;
using UnityEngine.UI;

public class MordaController : BaseBehaviour {
  [SerializeField]
  private Image morda;
  [SerializeField]
  private Text text;

  public static MordaController Instance { get; private set; }

  private float waitTill;

  protected override void OnAwake() {
    base.OnAwake();

    if (Instance != null) {
      Destroy(gameObject);
      return;
    }

    Instance = this;
    // waitTill is still 0 here, so this first Hide always takes effect.
    Hide();
  }

  public void Show(Sprite morda, string text) {
    this.morda.sprite = morda;
    this.text.text = text;
    transform.localScale = Vector3.one;
    waitTill = Time.time + 1;
  }

  public void Hide() {
    if (Time.time < waitTill) {
      return;
    }

    transform.localScale = Vector3.zero;
  }

  public bool IsShown {
    get {
      return transform.localScale.magnitude > 0.1f;
    }
  }
}
