using UnityEngine;

/**
 * File for defining all of our client game action string constants in a consistent and easy-to-read place
 */
public static class ClientGameActions
{
	public static readonly string SHOP_CHARACTER_CLICKED = "SHOP_CHARACTER_CLICKED";
	public static readonly string CHARACTER_UNLOCKED     = "CHARACTER_UNLOCKED";
	public static readonly string ANIMATIONS_FINISHED    = "ANIMATIONS_FINISHED";
	public static readonly string SKILL_MENU_OPENED      = "SKILL_MENU_OPENED";
	public static readonly string SKILL_SELECTED         = "SKILL_SELECTED";
	public static readonly string SKILL_CLICKED          = "SKILL_CLICKED";
}
