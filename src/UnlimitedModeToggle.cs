/*
 * The button flips the global DebugUtils.unlimitedMode flag. The label is rewritten every frame
 * from that flag, so changes made elsewhere also show.
 */
using UnityEngine;
using UnityEngine.UI;

public class UnlimitedModeToggle : BaseBehaviour
{
	[SerializeField]
	private Text text;

	protected virtual void Update()
	{
		if (DebugUtils.unlimitedMode)
		{
			text.text = "UNLIMITED MODE IS <color=green>ON</color>";
		}
		else
		{
			text.text = "UNLIMITED MODE IS <color=red>OFF</color>";
		}
	}

	public void OnClick()
	{
		DebugUtils.unlimitedMode = !DebugUtils.unlimitedMode;
	}
}
