/*
 * On awake it picks one sprite at random; the int Random.Range excludes its maximum, so the index
 * runs from 0 to Length-1.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class SetRandomTexture : BaseBehaviour
{
	[SerializeField]
	private Sprite[] textures;

	protected override void OnAwake()
	{
		base.OnAwake();
		GetComponent<SpriteRenderer>().sprite = textures[UnityEngine.Random.Range(0, textures.Length)];
	}
}
