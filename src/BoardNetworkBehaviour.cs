/*
 * On client start, waits frame by frame until a Board singleton exists, caches its GameObject,
 * then calls OnBoardWasSet for subclasses; Board stays null until then.
 */
using UnityEngine;
using UnityEngine.Networking;

[RequireComponent(typeof(InheritedVisibilityHandler))]
public class BoardNetworkBehaviour : BaseNetworkBehaviour
{
	public Board Board
	{
		get
		{
			if (boardGO == null)
			{
				return null;
			}

			return boardGO.GetComponent<Board>();
		}
	}

	private GameObject boardGO;

	public override void OnStartClient()
	{
		base.OnStartClient();
		StartCoroutine(WaitForBoard());
	}

	private System.Collections.IEnumerator WaitForBoard()
	{
		while (global::Board.Instance == null)
		{
			yield return null;
		}

		boardGO = global::Board.Instance.gameObject;
		OnBoardWasSet();
	}

	protected virtual void OnBoardWasSet()
	{
	}
}
