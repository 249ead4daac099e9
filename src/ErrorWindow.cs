/*
 * Singleton error popup; Show puts the given message, or a generic apology when no argument is
 * passed, into the text and then opens the dialog.
 */
using UnityEngine;
using UnityEngine.UI;

public class ErrorWindow : BaseDialog {
	private const string DEFAULT_TEXT = "Something broke :( We got the info and will fix it asap, promise!";
	private static ErrorWindow instance;

	public static ErrorWindow Instance {
		get{ return instance; }
	}
	[SerializeField]
	private Text errorText;
	
	public void Show(string msg=DEFAULT_TEXT) {
		errorText.text = msg;
		base.Show ();
	}

	protected override void OnAwake() {
		base.OnAwake();
		if (instance != null) {
			Destroy(gameObject);
			return;
		}
		instance = this;
	}
}
