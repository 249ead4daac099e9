/*
 * Status effect whose status is picked in the inspector rather than fixed by a subclass.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CustomStatusEffect : StatusEffect
{
    [SerializeField] [Space] private CharacterStatus status;

    public override CharacterStatus Status
    {
        get{return status;}
        
    }
}
