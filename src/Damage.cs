/*
 * Holds damage amounts keyed by DamageType. Types never set read as 0, and Total sums the stored
 * amounts, which is 0 when nothing is stored.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class Damage
{
	private Dictionary<DamageType, float> damage;

	public Damage()
	{
		damage = new Dictionary<DamageType, float>();
	}

	public ICollection<DamageType> Types
	{
		get
		{
			// Returns a copy of the keys, so callers can set or scale entries while they iterate
			// it.
			return new List<DamageType>(damage.Keys);
		}
	}

	public float this[DamageType type]
	{
		get
		{
			if (damage.ContainsKey(type))
			{
				return damage[type];
			}
			return 0f;
		}
		set
		{
			damage[type] = value;
		}
	}

	public float Total
	{
		get
		{
			return damage.Values.Sum();
		}
	}

	public void Scale(float factor)
	{
		// Iterates a copied key list, because assigning through the indexer while enumerating the
		// live Keys collection can invalidate the enumerator.
		foreach (DamageType type in new List<DamageType>(damage.Keys))
		{
			damage[type] = damage[type] * factor;
		}
	}
}
