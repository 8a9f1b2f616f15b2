using garvoVo.Logic.INS.Model;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The treasure tokens of the player in slot 0, with their counts.
/// </summary>
public class TreasureCounterManager : zfMonoBehaviourSingleton<TreasureCounterManager>
{
    /// <summary>The slot of each type's token, in type order; a slot stands at its parent's centre.</summary>
    public Transform[] Tokens;
    public GameObject[] ForbiddenOverlays;
    public Text[] Counts;

    public void InitTreasureCounter()
    {
        foreach (Text count in Counts)
            count.text = "";
    }

    public void UpdateContent(Game game)
    {
        Player player = MainGameScreenManager.Instance.PlayerInfos[0].GetPlayer(game);
        for (int i = 0; i < Counts.Length; i++)
            Counts[i].text = player.Treasures[i].ToString();
    }

    public void UpdateForbiddenState(Game game)
    {
        for (int i = 0; i < ForbiddenOverlays.Length; i++)
            ForbiddenOverlays[i].SetActive(!MayUse(game, i));
    }

    public void UpdateDraggability(Game game)
    {
        for (int i = 0; i < Tokens.Length; i++)
            Tokens[i].GetComponentInChildren<TreasureDragHandler>().SetDragable(MayUse(game, i));
    }

    /// <summary>The player's counter of that type on the panel scales up and back.</summary>
    public void PunchTreasures(Guid player, TreasureType type, float scale)
    {
        Transform counter = MainGameScreenManager.Instance.GetPlayerInfo(player).Treasures[(int) type].transform;
        Go.to(counter, ParameterHolder.Instance.GUIMovementDuration * 0.5f, new GoTweenConfig().scale(scale).setIterations(2, GoLoopType.PingPong));
    }

    /// <summary>The token steps aside and moves back.</summary>
    public void ShakeTreasures(TreasureType type)
    {
        Tokens[(int) type].localPosition = new Vector3(10f, 0f);
        Go.to(Tokens[(int) type], ParameterHolder.Instance.GUIMovementDuration * 0.5f, new GoTweenConfig().localPosition(Vector3.zero));
    }

    /// <summary>A type can be used while the player in slot 0 is local, awaited and holds one.</summary>
    bool MayUse(Game game, int type)
    {
        Guid player = MainGameScreenManager.Instance.PlayerInfos[0].PlayerId;
        return MainGameScreenManager.Instance.IsSelectedLocalPlayer(player) && game.AwaitingInputFromPlayers.Contains(player) && game.Players[player].Treasures[type] > 0;
    }
}
