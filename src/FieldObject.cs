using UnityEngine;
using UnityEngine.Networking;
using System;


/// <summary>
/// Since objects have <b>no direction</b>, it is hereby arbitrarily defined
/// that paths over fieldobjects are not allowed if there is an obstacle on
/// at least ONE edge of the field.
/// </summary>
public abstract class FieldObject : TurnBasedObject
{

    #region Class member


    /** GameObject of the field the object is placed on */
    [SyncVar(hook = "OnFieldChange")]
    private GameObject fieldGO;

    #endregion

    #region Public API
    public abstract string Name
    {
        get;
    }

    public abstract string Description
    {
        get;
    }

    /**
     * Determines if the field object is allowed to be placed on the given <tt>field</tt>.
     * If this method is not overwritten in the subclass, it will simply check if there's already
     * another FieldObject on the given field.
     */
    public virtual bool CanBePlaced(Field field)
    {
        // field must not be null.
        return field.FieldObject == null;
    }

    public GameObject FieldGO
    {
        get
        {
            return fieldGO;
        }

        set
        {
            // let's make sure we have a field component when setting it
            if (value == null)
            {
                // Null leaves the current field unchanged, so Field = null detaches nothing.
                return;
            }
            if (value.GetComponent<Field>() == null)
            {
                // Thrown before any state changes.
                throw new Exception("FieldGO must have Field script attached");
            }

            fieldGO = value;

            transform.position = fieldGO.transform.position;
        }
    }

    public Field Field
    {
        get
        {
            if (fieldGO == null)
                return null;
            return fieldGO.GetComponent<Field>();
        }
        set
        {
            if (value == null)
            {
                FieldGO = null;
                return;
            }
            FieldGO = value.gameObject;
        }
    }
    #endregion

    public override void OnStartClient()
    {
        base.OnStartClient();
        // UNET fires no hooks for the initial spawn state, so the hook is applied by hand.
        OnFieldChange(fieldGO);
        if (avatar != null && fieldGO != null)
            avatar.transform.position = fieldGO.transform.position;
    }

    private void OnFieldChange(GameObject fieldGO)
    {
        // The avatar is placed only when no field was known yet. Later field changes don't move it
        // here.
        if (avatar != null && fieldGO != null && FieldGO == null)
            avatar.transform.position = fieldGO.transform.position;
        // The hook must assign the SyncVar itself. A null from the server is ignored by the
        // setter.
        FieldGO = fieldGO;
    }
}
