/*
 * Status field object whose name, duration and status all come from inspector fields, replacing
 * the base class's values.
 */
using UnityEngine;
using UnityEngine.Networking;

public class CustomStatusFieldObject : StatusFieldObject
{
    [SerializeField] private int duration;
    [SerializeField] private string objectName;
    [SerializeField] private CharacterStatus status;

    public override string Name
    {
        get { return objectName; }
    }

    public override int GetDuration()
    {
        return duration;
    }

    public override CharacterStatus Status
    {
        get
        {
            return status;
        }
    }
}
