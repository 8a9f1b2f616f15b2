using System;
using System.Collections.Generic;

/// <summary>
/// Holds the games this device knows, by game id, and which one is shown.
/// </summary>
public class GameHolderBase<G, P, S> : zfMonoBehaviourSingleton<GameHolderBase<G, P, S>>
{
    public Dictionary<Guid, GameData<G, P, S>> Games = new Dictionary<Guid, GameData<G, P, S>>();
    public Guid CurrentGameId = Guid.Empty;

    public GameData<G, P, S> GetCurrentGameData() => Games.TryGetValue(CurrentGameId, out GameData<G, P, S> data) ? data : null;
}
