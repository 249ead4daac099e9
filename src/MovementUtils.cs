/*
 * Coroutine that glides an object toward a point over successive frames, optionally turning it to
 * face the direction of travel.
 */
using System.Collections;
using UnityEngine;

public static class MovementUtils
{
    public static IEnumerator Move(GameObject obj, Vector2 destination, bool shouldRotate = false)
    {
        float distance = Vector2.Distance(obj.transform.position, destination);
        // Speed is fixed from the starting distance, so each move takes about half a second
        // whatever its length.
        var movementSpeed = distance * 2f;
        while(distance > 0.01f)
        {
            var moveVector = (destination - (Vector2)obj.transform.position).normalized * movementSpeed * Time.deltaTime;
            // Snaps to the destination when this frame's step would overshoot it.
            if (distance > moveVector.magnitude)
            {
                obj.transform.position += (Vector3)moveVector;
            }
            else
            {
                obj.transform.position = destination;
            }
            if (shouldRotate)
            {
                // The angle is measured from up, so the object's up axis points along the motion.
                float angle = Mathf.Atan2(-moveVector.x, moveVector.y) * Mathf.Rad2Deg;
                obj.transform.rotation = Quaternion.AngleAxis(angle, Vector3.forward);
            }
            yield return null;
            distance = Vector2.Distance(obj.transform.position, destination);
        }
    }
}
