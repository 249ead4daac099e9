/*
 * Plays animation coroutines in order from a single instance. Each skill animation is queued with
 * a matching bucket, and parallel animations enqueued later go into the newest bucket. Update
 * starts the next skill only when nothing is running; once a skill ends, its bucket's animations
 * start together and must all finish first. A parallel animation with no pending bucket starts at
 * once. ANIMATIONS_FINISHED is broadcast when a skill's wave ends with no skill left queued.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Collections;
using System.Collections.Generic;

public class ClientAnimator : BaseBehaviour
{
	private static ClientAnimator instance;
	public static ClientAnimator Instance { get { return instance; } }

	private Queue<Animation> skillAnimations;
	private LinkedList<List<Animation>> nonSkillAnimations;

	private bool animating = false;

	/// <summary>
	/// Count of running ParallelCoroutine wrappers; Update and PlayAnimation wait for it to reach
	/// zero.
	/// </summary>
	private int parallelAnimations = 0;

	/// <summary>
	/// Bumped on every enqueue and used as a name prefix, so the third call produces "2 " followed
	/// by its name.
	/// </summary>
	private int id = 0;

	protected override void OnAwake()
	{
		base.OnAwake();
		// A second instance destroys itself, leaving the first as Instance.
		if (instance != null)
		{
			Destroy(gameObject);
			return;
		}
		instance = this;
		skillAnimations = new Queue<Animation>();
		nonSkillAnimations = new LinkedList<List<Animation>>();
	}

	public void EnqueueSkillAnimation(IEnumerator animation, string animationName)
	{
		animationName = id++ + " " + animationName;
		skillAnimations.Enqueue(new Animation(animationName, animation));
		nonSkillAnimations.AddLast(new List<Animation>());
	}

	public void EnqueueParallelAnimation(IEnumerator animation, string animationName)
	{
		animationName = id++ + " " + animationName;
		if (nonSkillAnimations.Count == 0)
		{
			StartCoroutine(ParallelCoroutine(animation));
			return;
		}
		nonSkillAnimations.Last.Value.Add(new Animation(animationName, animation));
	}

	public void Clear()
	{
		// Drops pending skills and buckets; coroutines already started keep running.
		skillAnimations.Clear();
		nonSkillAnimations.Clear();
	}

	protected virtual void Update()
	{
		if (!animating && parallelAnimations == 0 && skillAnimations.Count > 0)
			StartCoroutine(PlayAnimation());
	}

	private IEnumerator PlayAnimation()
	{
		animating = true;

		Animation skillAnim = skillAnimations.Dequeue();
		yield return StartCoroutine(skillAnim.coroutine);
		// Skills and buckets are added and removed in pairs, so First belongs to the skill just
		// played. Clear during the skill leaves no bucket.
		if (nonSkillAnimations.Count > 0)
		{
			foreach (Animation animation in nonSkillAnimations.First.Value)
			{
				StartCoroutine(ParallelCoroutine(animation.coroutine));
			}
			nonSkillAnimations.RemoveFirst();
		}

		// Waits for this skill's bucket and for any parallel animation started directly before
		// releasing the animating flag.
		while (parallelAnimations > 0)
		{
			yield return null;
		}
		animating = false;
		if(skillAnimations.Count == 0)
			Messenger.Broadcast(ClientGameActions.ANIMATIONS_FINISHED);
	}

	private IEnumerator ParallelCoroutine(IEnumerator animation)
	{
		parallelAnimations++;
		yield return StartCoroutine(animation);
		parallelAnimations--;
	}

	private struct Animation
	{
		public IEnumerator coroutine;
		public string name;

		public Animation(string name, IEnumerator coroutine)
		{
			this.name = name;
			this.coroutine = coroutine;
		}
	}
}
