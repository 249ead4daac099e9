/*
 * Makes the sprite pulse every frame. Each colour channel, alpha included, falls in a straight
 * line from 1 to the configured colour's value at mid-interval, then rises back to 1 by the end of
 * the interval.
 */
using UnityEngine;

[RequireComponent(typeof(SpriteRenderer))]
public class Blink : BaseBehaviour
{
	[SerializeField] private Color color;
	[SerializeField] private float interval;

	private SpriteRenderer spriteRenderer;

	protected override void OnAwake()
	{
		base.OnAwake();
		spriteRenderer = GetComponent<SpriteRenderer>();
	}

	protected virtual void Update()
	{
		// Phase within the current cycle; e.g. interval 2 and Time.time 5.5 give 2 completed
		// intervals and 1.5 seconds into the third.
		int completedIntervals = Mathf.FloorToInt(Time.time / interval);
		float whereInInterval = Time.time - (completedIntervals * interval);
		spriteRenderer.color = new Color(ColorValue(whereInInterval, color.r), ColorValue(whereInInterval, color.g), ColorValue(whereInInterval, color.b), ColorValue(whereInInterval, color.a));
	}

	/// <summary>
	/// Triangle wave: time 0 gives 1, half the interval gives startValue, and the second line
	/// reaches 1 again at the full interval; e.g. interval 2, startValue 0.2, time 0.5 gives
	/// (0.2-1)/1*0.5+1 = 0.6.
	/// </summary>
	private float ColorValue(float time, float startValue)
	{
		float halfInterval = interval/2f;
		if (time < halfInterval)

		{
			return (startValue - 1f) / (halfInterval) * time + 1f;
		}
		else
		{
			return (1f - startValue) / (halfInterval) * time + 2 * startValue - 1f;
		}
	}

}
