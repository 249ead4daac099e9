/*
 * Shop grid cell. A locked character is drawn greyed out with its cost shown. Clicking broadcasts
 * SHOP_CHARACTER_CLICKED, and a CHARACTER_UNLOCKED broadcast for this character turns it to the
 * owned look without rebuilding the cell.
 */
using UnityEngine;
using UnityEngine.UI;

public class ShopCharacterButton : CharacterButton<ShopCharacterInfo>
{
	[SerializeField] private GameObject costRoot;
	[SerializeField] private Text costText;

	protected override void OnAwake()
	{
		base.OnAwake();

		// Subscribed here and removed in OnWillDestroy, so destroyed cells do not keep receiving
		// broadcasts.
		Messenger<int>.AddListener(ClientGameActions.CHARACTER_UNLOCKED, OnCharacterBought);
	}

	protected override void OnWillDestroy()
	{
		base.OnWillDestroy();
		Messenger<int>.RemoveListener(ClientGameActions.CHARACTER_UNLOCKED, OnCharacterBought);
	}

	/// <summary>
	/// Broadcasts for other characters are ignored.
	/// </summary>
	private void OnCharacterBought(int id)
	{
		if(Character.Id != id)
		{
			return;
		}

		foreach (var i in Images)
		{
			i.color = Color.white;
		}
		costRoot.SetActive(false);
    }

	public void OnClick()
	{
		Messenger<ShopCharacterInfo>.Broadcast(ClientGameActions.SHOP_CHARACTER_CLICKED, Character);
	}

	protected override void OnCharacterSet()
	{
		base.OnCharacterSet();

		if (!PlayerInfo.Instance.IsCharacterUnlocked(Character.Id))
		{
			foreach (var i in Images)
			{
				i.color = Color.gray;
			}
			costRoot.SetActive(true);
			costText.text = Character.Cost.ToString();
		}
		else
		{
			costRoot.SetActive(false);
		}
	}
}
