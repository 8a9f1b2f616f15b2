// Stand-in for the coroutine helper plug-in (not this project's code): delayed actions on a clock
// that only the host moves on.
using System;
using System.Collections.Generic;
using UnityEngine;

public static class Run
{
    static readonly List<(float due, Action action)> queue = new List<(float, Action)>();
    static float now;

    public static void After(float delay, Action action) => queue.Add((now + delay, action));

    /// <summary>
    /// Lets the given seconds pass, scaled by Time.timeScale, and fires what falls due in time
    /// order, including what that queues meanwhile. Returns whether anything is still queued.
    /// </summary>
    public static bool Pass(float seconds)
    {
        float until = now + seconds * Time.timeScale;
        while (true)
        {
            int next = -1;
            for (int i = 0; i < queue.Count; i++)
            {
                if (queue[i].due <= until && (next < 0 || queue[i].due < queue[next].due))
                    next = i;
            }
            if (next < 0)
                break;
            (float due, Action action) = queue[next];
            queue.RemoveAt(next);
            now = due;
            action();
        }
        now = until;
        return queue.Count > 0;
    }
}
