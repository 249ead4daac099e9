/*
 * Holds the extra setup panels. Only the normal section exists, hidden at start and shown for the
 * "normal" and "solo_bots" queues.
 */
using UnityEngine;
using UnityEngine.UI;

public class SetupSectionController : BaseBehaviour
{
    [SerializeField] private GameObject normalSection;
    
    protected override void OnAwake()
    {
        base.OnAwake();

        normalSection.SetActive(false);
    }

    /// <summary>
    /// Other queue names leave every panel unchanged.
    /// </summary>
    public void Show(string queueName)
    {
        switch(queueName)
        {
            case "normal":
            case "solo_bots":
                normalSection.SetActive(true);
                break;
        }
    }

  
}
