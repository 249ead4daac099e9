/*
 * Static combat helpers: a ray cast that passes through the caller's own characters, a filtered
 * nearest-neighbour field search, a missing-health scale and an ally isolation check.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public static class CombatUtils
{
	public static RaycastResult GetCharacterInLine(Vector2 source, GameObject target, PlayerOnline player, int depth = 0)
	{
		Vector2 direction = ((Vector2)target.transform.position - source).normalized;

		// After ten pass-throughs the recursion stops and reports no character at the target's
		// position.
		if (depth > 10)
		{
			return new RaycastResult(null, target.transform.position);
		}

		// Only the Characters layer is hit, and the ray ends at the target, so anything beyond it
		// is ignored.
		RaycastHit2D cast = Physics2D.Raycast(source, direction, ((Vector2)target.transform.position - source).magnitude, 1 << LayerMask.NameToLayer("Characters"));

		if (cast.collider == null)
		{
			// should not happen, but we didn't hit anything, so the target should be at that position
			return new RaycastResult(null, target.transform.position);
		}

		CharacterData hitChar = cast.collider.GetComponent<CharacterData>();

		if (hitChar == null)
		{
			Debug.LogError(cast.collider + " IS NOT CHARACTER");
		}

		if (hitChar.OwnerPlayer == player)
		{
			// this is our char, shoot through it
			return GetCharacterInLine(cast.point + direction * 0.1f, target, player, depth + 1);
		}
		else
		{
			return new RaycastResult(hitChar, cast.point);
		}
	}

	public static Field ClosestEmptyNeighbour(GameObject source, Field target)
	{
		return ClosestNeighbour(source, target, f => f.Character == null && !f.IsBlocked);
	}

	public static Field ClosestNeighbour(GameObject source, Field target, System.Func<Field, bool> checker)
	{
		Field closestField = null;
		// If no neighbour passes the checker, null is returned.
		float closestDistance = 99999f;

		for (int i = 0; i < target.Neighbours.Count; i++)
		{
			Field field = target.Neighbours.ElementAt(i);
			float distance = Vector2.Distance(source.transform.position, field.transform.position);

			if (distance < closestDistance && checker(field))
			{
				closestDistance = distance;
				closestField = field;
			}
		}

		return closestField;
	}

	public static float MissingHP(CharacterData target, float percentage)
	{
		// Example: max 100, current 40, percentage 0.5 gives 30.
		return (target.Health.Value - target.Health.CurrentValue) * percentage;
	}

	public static bool IsIsolated(CharacterData target, int distance)
	{
		List<Field> fields = new List<Field>(target.Field.BFS.FieldsWithinDistance(distance, DistanceMeasureMethod.STRAIGHT_LINE));

		for (int i = 0; i < fields.Count; i++)
		{
			Field f = fields[i];

			// Only an ally other than the target counts; enemies in range do not break isolation.
			if (f.Character != null && f.Character.OwnerPlayer == target.OwnerPlayer && f.Character != target)
			{
				return false;
			}
		}

		return true;
	}
}
