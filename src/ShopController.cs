/*
 * Shop screen. Each time it is enabled it requests character costs from the server, showing a
 * loading indicator. On success it rebuilds the grid with one ShopCharacterButton for each
 * character index, priced by the cost at that index. Too few costs or a failed request shows the
 * error view. Cell clicks arrive as SHOP_CHARACTER_CLICKED broadcasts and open the details dialog.
 * ShowOwned can hide or show the cells of unlocked characters.
 */
using SimpleJSON;
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopController : BaseBehaviour
{
    [SerializeField] private GameObject characterCellPrefab;
    [Space]
    [SerializeField] private GameObject characterGridContent;
    [Space]
    [SerializeField] private GameObject shopRoot;
    [SerializeField] private GameObject loadingIndicator;
    [SerializeField] private GameObject errorView;

    /// <summary>
    /// Tracks the current cells so ShowOwned can reach them after the grid is built.
    /// </summary>
    private List<ShopCharacterButton> cells;

    protected override void OnAwake()
    {
        base.OnAwake();

        Messenger<ShopCharacterInfo>.AddListener(ClientGameActions.SHOP_CHARACTER_CLICKED, OnCharacterCellClick);

        cells = new List<ShopCharacterButton>();
    }

    protected override void OnEnabled()
    {
        base.OnEnabled();

        SendRequest();
    }


    protected override void OnWillDestroy()
    {
        base.OnWillDestroy();

        Messenger<ShopCharacterInfo>.RemoveListener(ClientGameActions.SHOP_CHARACTER_CLICKED, OnCharacterCellClick);
    }

    /// <summary>
    /// The dialog is shown before its character is assigned.
    /// </summary>
    private void OnCharacterCellClick(ShopCharacterInfo character)
    {
        CharacterDetailsController.Instance.Show();
        CharacterDetailsController.Instance.Character = character;
    }

    private void GenerateGrid(JSONNode data)
    {
        CharacterCostsResponse response = new CharacterCostsResponse(data);

        foreach (Transform c in characterGridContent.transform)
        {
            Destroy(c.gameObject);
        }

        // Cleared before the count check, so after a failed response ShowOwned has no cells to
        // touch.
        cells.Clear();

        // Every character index needs a cost entry. Extra entries beyond the character count are
        // ignored.
        if (response.Costs.Count < CharacterContainer.Instance.characters.Length)
        {
            OnRequestFail(null);
            return;
        }

        for (int i = 0; i < CharacterContainer.Instance.characters.Length; i++)
        {
            var character = new ShopCharacterInfo(i, response.Costs[i]);

            var newCell = Instantiate(characterCellPrefab, characterGridContent.transform, false).GetComponent<ShopCharacterButton>();
            newCell.Character = character;
            cells.Add(newCell);
        }

        shopRoot.SetActive(true);
        loadingIndicator.SetActive(false);
        errorView.SetActive(false);
    }

    private void OnRequestFail(JSONNode data)
    {
        shopRoot.SetActive(false);
        loadingIndicator.SetActive(false);
        errorView.SetActive(true);
    }

    public void SendRequest()
    {
        shopRoot.SetActive(false);
        loadingIndicator.SetActive(true);
        errorView.SetActive(false);

        CharacterCostsRequest request = new CharacterCostsRequest();
        request.Send(GenerateGrid, OnRequestFail);
    }

    /// <summary>
    /// Only unlocked characters are toggled; locked cells stay visible whatever the argument.
    /// </summary>
    public void ShowOwned(bool visible)
    {
        foreach (var c in cells)
        {
            if (PlayerInfo.Instance.IsCharacterUnlocked(c.Character.Id))
            {
                c.gameObject.SetActive(visible);
            }
        }

    }
}
