/*
 * Shader property name strings for setting material values, including three for a dissolve effect.
 */
using UnityEngine;

public static class ShaderFields
{

	public static readonly string HSBC = "_HSBC";
	public static readonly string DISSOLVE_BLEND = "_DissolveBlend";
	public static readonly string DISSOLVE_TEXTURE = "_DissolveTex";
	public static readonly string DISSOLVE_COLOR = "_DissolveGlowColor";
}
