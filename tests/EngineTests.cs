using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class EngineTests : SceneTest
{
    private class Probe : BaseBehaviour
    {
        public readonly List<string> Calls = new List<string>();
        protected override void OnAwake() { base.OnAwake(); Calls.Add("Awake"); }
        protected override void OnEnabled() { base.OnEnabled(); Calls.Add("OnEnable"); }
        protected override void OnStart() { base.OnStart(); Calls.Add("Start"); }
        protected virtual void Update() { Calls.Add("Update"); }
        protected override void OnWillDisable() { base.OnWillDisable(); Calls.Add("OnDisable"); }
        protected override void OnWillDestroy() { base.OnWillDestroy(); Calls.Add("OnDestroy"); }
    }

    [Fact]
    public void BaseBehaviourHooksFollowUnitysOrderAndDestroyWaitsForTheFrameEnd()
    {
        var probe = Make<Probe>("probe");
        // Awake and OnEnable run as the component is added; Start and Update wait for the next
        // frame.
        Assert.Equal(new[] { "Awake", "OnEnable" }, probe.Calls);

        Engine.Frame();
        Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update" }, probe.Calls);

        // Deactivating gives OnDisable and skips that frame's Update, and reactivating gives
        // OnEnable again.
        probe.gameObject.SetActive(false);
        Engine.Frame();
        probe.gameObject.SetActive(true);
        Object.Destroy(probe.gameObject);
        // Destroy only marks the object, so it still compares non-null until the frame ends. That
        // frame records Update, OnDisable and OnDestroy, and afterwards the object compares equal
        // to null.
        Assert.True(probe != null);
        Engine.Frame();
        Assert.Equal(new[] { "Awake", "OnEnable", "Start", "Update", "OnDisable", "OnEnable", "Update", "OnDisable", "OnDestroy" }, probe.Calls);
        Assert.True(probe == null);
    }

    private static IEnumerator Wait(float seconds, List<float> finished)
    {
        yield return new WaitForSeconds(seconds);
        finished.Add(Time.time);
    }

    [Fact]
    public void ParallelCoroutineEndsWhenItsLongestWaitInGameTimeEnds()
    {
        var runner = Make<Probe>("runner");
        var finished = new List<float>();
        // finished gets one entry from each Wait and a last one from WaitFor once the parallel run
        // ends, three in all.
        var parallel = new ParallelCoroutine(new List<IEnumerator> { Wait(0.5f, finished), Wait(1f, finished) });
        var outer = runner.StartCoroutine(WaitFor(parallel.Run(runner), finished));

        // At half time scale, 59 frames cover the 0.5 s wait but not the 1 s one, and five more
        // frames finish both the longer wait and the outer coroutine.
        Time.timeScale = 0.5f;
        Engine.RunFrames(59);
        Assert.Single(finished);
        Assert.True(finished[0] >= 0.5f);
        Engine.RunFrames(5);
        Assert.Equal(3, finished.Count);
        Assert.True(finished[1] >= 1f && finished[2] >= finished[1]);
    }

    private static IEnumerator WaitFor(Coroutine coroutine, List<float> finished)
    {
        yield return coroutine;
        finished.Add(Time.time);
    }

    [Fact]
    public void InstantiatedPrefabReferencesItsOwnChildren()
    {
        var prefab = Engine.Prefab("InfoWindow");
        var label = new GameObject("Label").AddComponent<Text>();
        label.transform.SetParent(prefab.transform);
        label.text = "Connecting";
        Inspector.Set(prefab.AddComponent<InfoWindowController>(), "text", label);
        // The controller on the prefab itself has not registered as Instance.
        Assert.True(InfoWindowController.Instance == null);

        var window = Object.Instantiate(prefab.GetComponent<InfoWindowController>());

        Assert.Same(window, InfoWindowController.Instance);
        // The clone's Text is a new object, the clone's first child, with the text copied, and
        // GameObject.Find reaches it rather than the prefab's label.
        Assert.NotSame(label, window.Text);
        Assert.Same(window.transform.GetChild(0).gameObject, window.Text.gameObject);
        Assert.Equal("Connecting", window.Text.text);
        Assert.Same(window.Text, GameObject.Find("Label").GetComponent<Text>());
    }
}
