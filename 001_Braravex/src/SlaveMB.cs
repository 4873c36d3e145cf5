/*
 * Runs callbacks through Unity coroutines on one lazily created GameObject: next frame, after a
 * delay, a set number of times, or endlessly. Each public method starts a coroutine and returns
 * its handle, so callers can stop it with StopCoroutine.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;

public class SlaveMB : MonoBehaviour
{
    static SlaveMB self;
    public static SlaveMB Self
    {
        get
        {
            // Unity's overloaded null check also treats a destroyed instance as null, so a new
            // GameObject is created in that case.
            if (self == null) self = new GameObject("SlaveMB").AddComponent<SlaveMB>();
            return self;
        }
    }
    public Coroutine ExecuteNextFrame(Action action)
    {
        return StartCoroutine(ExecuteNextFrameCo(action));
    }
    public Coroutine ExecuteDelayed(Action action, float delay)
    {
        return StartCoroutine(ExecuteDelayedCo(action, delay));
    }
    public Coroutine ExecuteRepeated(Action action, float delayInbetween, int timesToRepeat)
    {
        return StartCoroutine(ExecuteRepeatedCo(action, delayInbetween, timesToRepeat));
    }
    public Coroutine ExecuteRepeated(Action action, float delayInbetween)
    {
        return StartCoroutine(ExecuteRepeatedEndlessCo(action, delayInbetween));
    }
    IEnumerator ExecuteNextFrameCo(Action action)
    {
        yield return null;
        action();
    }
    IEnumerator ExecuteDelayedCo(Action action, float delay)
    {
        yield return new WaitForSeconds(delay);
        action();
    }
    IEnumerator ExecuteRepeatedCo(Action action, float delay, int timesToRepeat)
    {
        int i = 0;
        // The action runs before each wait. With timesToRepeat 3 and delay d, it runs at 0, d and
        // 2d, and the coroutine ends after a last wait at 3d. A count of zero or less runs
        // nothing.
        while (i < timesToRepeat)
        {
            action();
            yield return new WaitForSeconds(delay);
            i++;
        }
    }
    IEnumerator ExecuteRepeatedEndlessCo(Action action, float delay)
    {
        // Stops only when the returned Coroutine is stopped or the GameObject is destroyed.
        while (true)
        {
            action();
            yield return new WaitForSeconds(delay);
        }
    }
}
