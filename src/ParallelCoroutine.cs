/*
 * Starts several coroutines together and finishes only when every one has ended, tracking them
 * with a shared counter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ParallelCoroutine
{
    private List<IEnumerator> coroutines;
    private int activeCoroutines;
    private bool used;

    public ParallelCoroutine(List<IEnumerator> coroutines)
    {
        this.coroutines = coroutines;
        activeCoroutines = 0;
    }

    public Coroutine Run(MonoBehaviour runner)
    {
       return runner.StartCoroutine(Coroutine(runner));
    }

    private IEnumerator Coroutine(MonoBehaviour runner)
    {
        if(activeCoroutines > 0) {
            throw new Exception("ParallelCoroutine is already running");
        }
        foreach (var coroutine in coroutines) {
            // Each wrapper increments the counter before its first yield, so the count is set
            // before the wait loop; an empty list finishes at once.
            runner.StartCoroutine(InternalCoroutine(runner, coroutine));
        }

        while(activeCoroutines > 0) {
            yield return null;
        }
    }

    private IEnumerator InternalCoroutine(MonoBehaviour runner, IEnumerator coroutine)
    {
        activeCoroutines++;
        // Waits for the child to end before decrementing.
        yield return runner.StartCoroutine(coroutine);
        activeCoroutines--;
    }
}
