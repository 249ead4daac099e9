/*
 * Singleton info dialog that exposes its text label and an indicator object for other code to fill
 * in. UserClosable maps to the interactable flag of the Button on the same object, which
 * RequireComponent guarantees.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Button))]
public class InfoWindowController : BaseDialog {
	public static InfoWindowController Instance { get; private set; }

	[SerializeField]
	private Text text;
	[SerializeField]
	private GameObject indicator;
	
	private Button button;

	public Text Text {
		get { return text; }
	}
	public GameObject Indicator {
		get { return indicator; }
	}
	public bool UserClosable {
		get {
			return button.interactable;
		} set {
	    	button.interactable = value;
	    }
	}

	protected override void OnAwake() {
		base.OnAwake();
		if (Instance != null) {
			Destroy(gameObject);
			return;
		}
		Instance = this;

	    // Cached only on the instance that becomes Instance; UserClosable throws if used before
	    // this runs.
	    button = GetComponent<Button>();
	}
}
