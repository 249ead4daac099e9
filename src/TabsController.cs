/*
 * Switches between parallel arrays of tab headers and content panels. Index i of tabs belongs to
 * index i of contents.
 */
using UnityEngine;
using UnityEngine.UI;

public class TabsController : BaseBehaviour
{
	[SerializeField]
	private TabController[] tabs;
	[SerializeField]
	private GameObject[] contents;

	private int selectedTab;
	public int SelectedTab
	{
		get
		{
			return selectedTab;
		}
		// Turns off the previously selected pair before turning on the new one, so at most one
		// pair stays on through this setter.
		set
		{
			tabs[selectedTab].SetEnabled(false);
            contents[selectedTab].SetActive(false);

			selectedTab = value;

			tabs[selectedTab].SetEnabled(true);
            contents[selectedTab].SetActive(true);
        }
	}

	protected override void OnAwake()
	{
		base.OnAwake();

        // The first pair is turned off and on again, since the stored index also starts at 0. The
        // loop then turns off all the other pairs.
        SelectedTab = 0;
		for (int i = 1; i < tabs.Length; i++)
		{
			tabs[i].SetEnabled(false);
			contents[i].SetActive(false);
		}
	}
}
