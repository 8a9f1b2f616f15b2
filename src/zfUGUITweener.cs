using System;
using UnityEngine;

/// <summary>
/// Named transitions of a part of the interface; State is the one it stands at.
/// </summary>
public class zfUGUITweener : MonoBehaviour
{
    public string State;
    int transitions;

    public void GoToTransition(string name) => State = name;

    public void StartTransition(string name, Action done)
    {
        int transition = ++transitions;
        State = name;
        Run.After(ParameterHolder.Instance.GUIMovementDuration, () =>
        {
            if (transition == transitions)
                done?.Invoke();
        });
    }

    public void CancelTransition() => transitions++;
}
