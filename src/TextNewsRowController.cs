/*
 * News row showing a title and an optional description.
 */
using UnityEngine;
using UnityEngine.UI;

public class TextNewsRowController : BaseNewsController
{
	[SerializeField] private Text title;
	[SerializeField] private Text description;

	public override void OnNewsResponseSet()
	{
		title.text = NewsResponse.Title;

		// A null description hides its text object instead of showing an empty line.
		description.gameObject.SetActive(NewsResponse.Description != null);
		description.text = NewsResponse.Description;
	}
}
