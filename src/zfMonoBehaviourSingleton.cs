using UnityEngine;

/// <summary>
/// A component of which the scene holds one; it registers itself when it wakes.
/// </summary>
public class zfMonoBehaviourSingleton<T> : MonoBehaviour
{
    public static T Instance { get; private set; }

    public static T _ => Instance;

    protected virtual void Awake() => Instance = (T) (object) this;
}
