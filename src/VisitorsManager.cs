/// <summary>
/// The squirrel that visits when the player has been idle for a while.
/// </summary>
public class VisitorsManager : zfMonoBehaviourSingleton<VisitorsManager>
{
    /// <summary>Seconds without a reset before the squirrel comes.</summary>
    public float IdleTime = 20f;
    int resets;

    public void Init()
    {
        resets++;
        gameObject.SetActive(false);
    }

    public void ResetSquirrelTimer(bool show = false)
    {
        int reset = ++resets;
        gameObject.SetActive(show);
        Run.After(IdleTime, () =>
        {
            if (reset == resets)
                gameObject.SetActive(true);
        });
    }
}
