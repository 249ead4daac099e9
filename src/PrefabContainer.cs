/*
 * Scene-wide registry of inspector-assigned assets, reached through Instance: general prefabs,
 * status effects, status field objects, a click sound, dissolve textures with glow colours, and
 * news-row prefabs. The first instance to wake becomes Instance, and a later one destroys its own
 * GameObject. Unlike MusicController, it does not mark itself to survive scene loads. Two lookups
 * map a CharacterStatus to its effect prefab or to its field object, and they throw for statuses
 * they don't list.
 */
using System;
using UnityEngine;

public class PrefabContainer : BaseBehaviour
{
	private static PrefabContainer instance;

	public GameObject healPrefab;
	public GameObject smokePrefab;
	public GameObject gravePrefab;
	public GameObject characterUI;
	public GameObject healthText;

	[Space]
	public GameObject burningEffectPrefab;
	public GameObject chilledEffectPrefab;
	public GameObject electrifiedEffectPrefab;
	public GameObject frozenEffectPrefab;
	public GameObject snareEffectPrefab;
	public GameObject stunEffectPrefab;
	public GameObject wetEffectPrefab;
	public ImmunityEffect immunityEffectPrefab;

	[Space]
	public GameObject burningFieldObject;
	public GameObject chilledFieldObject;
	public GameObject frozenFieldObject;
	public GameObject wetFieldObject;

	[Space]
	public AudioClip buttonClick;

	[Space]
	public Texture spawnDissolveTexture;
	public Color spawnDissolveGlow;

	public Texture deathDissolveTexture;
	public Color deathDissolveGlow;

	[Space]
	public TextNewsRowController textNewsRowPrefab;
	public CharacterNewsRowController characterNewsRowPrefab;
	public SkillNewsRowController skillNewsRowPrefab;
	public CharacterListNewsRowController characterListNewsRowPrefab;

	public static PrefabContainer Instance
	{
		get
		{
			return instance;
		}
	}

	protected override void OnAwake()
	{
		base.OnAwake();
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
	}

	/// <summary>
	/// Covers seven statuses. A listed status whose field was never assigned returns null instead
	/// of throwing.
	/// </summary>
	public GameObject GetEffectPrefabForStatus(CharacterStatus status)
	{
		switch (status)
		{
		case CharacterStatus.BURNING:
			return burningEffectPrefab;
		case CharacterStatus.CHILLED:
			return chilledEffectPrefab;
		case CharacterStatus.ELECTRIFIED:
			return electrifiedEffectPrefab;
		case CharacterStatus.FROZEN:
			return frozenEffectPrefab;
		case CharacterStatus.SNARED:
			return snareEffectPrefab;
		case CharacterStatus.STUNNED:
			return stunEffectPrefab;
		case CharacterStatus.WET:
			return wetEffectPrefab;
		default:
			break;
		}
		throw new Exception("NO EFFECT PREFAB FOR STATUS " + status);
	}

	/// <summary>
	/// Only BURNING, CHILLED, FROZEN and WET have field objects; any other status, SNARED for
	/// example, throws.
	/// </summary>
	public GameObject GetObjectPrefabForStatus(CharacterStatus status)
	{
		switch (status)
		{
		case CharacterStatus.BURNING:
			return burningFieldObject;
		case CharacterStatus.CHILLED:
			return chilledFieldObject;
		case CharacterStatus.FROZEN:
			return frozenFieldObject;
		case CharacterStatus.WET:
			return wetFieldObject;
		default:
			break;
		}
		throw new Exception("NO OBJECT PREFAB FOR STATUS " + status);
	}
}
