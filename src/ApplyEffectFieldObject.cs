/*
 * Describes a field object that, by its description text, applies the effect on its
 * inspector-assigned prefab to whoever enters the field; its duration and countdown come from the
 * base class.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

public class ApplyEffectFieldObject : CustomDurationFieldObject
{
    [SerializeField] private GameObject effectPrefab;
    [SerializeField] private bool friendlyFire;
    [SerializeField] private bool destroyOnEnter;
    [SerializeField] private string objectName;

    public override string Name
    {
        get { return objectName; }
    }

    public override string Description
    {
        // effectPrefab must carry an Effect component, since its Name and Description are read
        // without a null check; friendlyFire switches the wording from the enemy label to any
        // character.
        get { return String.Format("When {0} enters the field with this object, <b>{1}</b> is applied to it.\n\n<b>{1}</b> - {2}", friendlyFire ? "character" : TextConstants.ENEMY, effectPrefab.GetComponent<Effect>().Name, effectPrefab.GetComponent<Effect>().Description); }
    }
}
