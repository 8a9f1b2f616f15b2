using UnityEngine;

public class OptionsManager : zfMonoBehaviourSingleton<OptionsManager>
{
    /// <summary>Sets the game speed; -1 is the normal speed.</summary>
    public void SetSpeed(int speed) => Time.timeScale = speed < 0 ? 1f : speed;
}
