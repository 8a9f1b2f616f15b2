/*
 * Queues transitions so that each starts when the one before has finished. Play chains onto the
 * previous promise and sets Current when its turn comes. One GUI movement duration later it calls
 * done and resolves its own promise.
 */
using Promises;
using System;

/// <summary>
/// Plays the screen transitions one after another.
/// </summary>
public class zfTransitionQueueManager : zfMonoBehaviourSingleton<zfTransitionQueueManager>
{
    /// <summary>The last transition played.</summary>
    public string Current;
    Promise last;

    public void Play(string name, Action done = null)
    {
        Deferred played = new Deferred();
        Promise previous = last;
        last = played.Promise();
        Action play = () =>
        {
            Current = name;
            Run.After(ParameterHolder.Instance.GUIMovementDuration, () =>
            {
                done?.Invoke();
                played.Resolve();
            });
        };
        if (previous == null)
            play();
        else
            previous.Done(play);
    }
}
