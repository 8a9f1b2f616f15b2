/// <summary>
/// Replays a game; its object is the bar of replay controls.
/// </summary>
public class ReplayManager : zfMonoBehaviourSingleton<ReplayManager>
{
    public bool Playing;

    public void ToggleControls(bool show) => gameObject.SetActive(show);
}
