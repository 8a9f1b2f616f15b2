using System;
using System.Collections.Generic;

/// <summary>
/// A game as this device holds it: the data, whether it is played on this device alone, and the
/// players who play here.
/// </summary>
public class GameData<G, P, S>
{
    public G Data;
    public bool IsLocal;
    public List<Guid> LocalPlayers = new List<Guid>();
}
