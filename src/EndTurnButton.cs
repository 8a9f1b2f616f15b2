using System;

/// <summary>
/// The button that ends a local player's turn.
/// </summary>
public class EndTurnButton : zfMonoBehaviourSingleton<EndTurnButton>
{
    public bool AnimationActive;
    public Guid PlayerId;

    public void Activate(Guid player)
    {
        PlayerId = player;
        AnimationActive = true;
        gameObject.SetActive(true);
    }

    public void Deactivate() => gameObject.SetActive(false);
}
