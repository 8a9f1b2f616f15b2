using UnityEngine;

/// <summary>
/// The scoreboard, moved in and out by its tweener.
/// </summary>
public class ScoreboardGO : MonoBehaviour
{
    public void InitScoreboard()
    {
        GetComponent<zfUGUITweener>().CancelTransition();
        GetComponent<zfUGUITweener>().GoToTransition("Exit");
    }

    public void Enter() => GetComponent<zfUGUITweener>().StartTransition("Enter", null);

    public void Exit() => GetComponent<zfUGUITweener>().StartTransition("Exit", null);
}
