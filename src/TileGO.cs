using garvoVo.Logic.INS.Model;
using System;
using UnityEngine;

/// <summary>
/// A tile on the screen.
/// </summary>
public class TileGO : MonoBehaviour
{
    public int Id;
    public Transform container;
    bool placeable;

    /// <summary>
    /// A tile can be placed while the game is on and the local player in slot 0 is awaited.
    /// </summary>
    public void UpdateState(Game game)
    {
        Guid player = MainGameScreenManager.Instance.PlayerInfos[0].PlayerId;
        placeable = game.GamePhase != GamePhase.GameEnd && MainGameScreenManager.Instance.IsSelectedLocalPlayer(player) && game.AwaitingInputFromPlayers.Contains(player);
    }

    public bool IsPlaceable() => placeable;
}
