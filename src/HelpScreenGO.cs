/// <summary>
/// The help screen.
/// </summary>
public class HelpScreenGO : zfMonoBehaviourSingleton<HelpScreenGO>
{
    public void Init() => gameObject.SetActive(false);
}
