/*
 * Base for news views that build themselves from a NewsResponse tree. Setting NewsResponse first
 * lets the subclass fill its own fields, then creates one child row for each nested item under
 * ContentTransform. Each child row receives its item through the same setter, so deeper nesting
 * repeats recursively.
 */
using UnityEngine;

public abstract class BaseNewsController : BaseBehaviour
{
    protected virtual Transform ContentTransform { get { return transform; } }

    private NewsResponse newsResponse;
    public NewsResponse NewsResponse
    {
        get { return newsResponse; }
        set
        {
            newsResponse = value;
            OnNewsResponseSet();

            InstantiateNestedNews();
        }
    }

    private void InstantiateNestedNews()
    {
        foreach (var nr in NewsResponse.NestedNews)
        {
            InstantiateChildNewsController(nr);
        }
    }

    /// <summary>
    /// Picks the row prefab by the first matching case: character with skill, character alone,
    /// title, then a non-empty character id list. An item matching none of these is skipped.
    /// CharacterIdList is read only when Character and Title are both null.
    /// </summary>
    protected void InstantiateChildNewsController(NewsResponse nr)
    {
        GameObject prefab = null;
        if (nr.Character != null)
        {
            if (nr.Skill != null)
            {
                prefab = PrefabContainer.Instance.skillNewsRowPrefab.gameObject;
            }
            else
            {
                prefab = PrefabContainer.Instance.characterNewsRowPrefab.gameObject;
            }
        }
        else if (nr.Title != null)
        {
            prefab = PrefabContainer.Instance.textNewsRowPrefab.gameObject;
        }
        else if (nr.CharacterIdList.Count > 0)
        {
            prefab = PrefabContainer.Instance.characterListNewsRowPrefab.gameObject;
        }
        else
        {
            return;
        }

        GameObject  newsRow = Instantiate(prefab, ContentTransform, false);
        var controller = newsRow.GetComponent<BaseNewsController>();
        controller.NewsResponse = nr;
    }

    public abstract void OnNewsResponseSet();
}
