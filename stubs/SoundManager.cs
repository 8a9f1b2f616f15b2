// Stand-in for the audio device (not this project's code): it logs the clip it would play.
using UnityEngine;

public class MonoBehaviourSingleton<T> : MonoBehaviour
{
    public static T Instance { get; private set; }

    protected virtual void Awake() => Instance = (T) (object) this;
}

public class SoundManager : MonoBehaviourSingleton<SoundManager>
{
    public string LastPlayed;

    public void Play(string clip)
    {
        LastPlayed = clip;
        Debug.Log("sound: " + clip);
    }
}
