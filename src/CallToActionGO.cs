/*
 * Sets the prompt from slot 0's point of view: a game-over line once the game ends, a your-turn
 * line addressed by name while that player is awaited, and otherwise "Waiting for" followed by the
 * awaited players' names joined with commas.
 */
using garvoVo.Logic.INS.Model;
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Tells the player in slot 0 what the game waits for.
/// </summary>
public class CallToActionGO : MonoBehaviour
{
    public void Init() => GetComponent<Text>().text = "";

    public void UpdateText(Game game)
    {
        Guid player = MainGameScreenManager.Instance.PlayerInfos[0].PlayerId;
        GetComponent<Text>().text = game.GamePhase == GamePhase.GameEnd ? "The game is over"
            : game.AwaitingInputFromPlayers.Contains(player) ? game.Players[player].Name + ", it is your turn"
            : "Waiting for " + string.Join(", ", game.AwaitingInputFromPlayers.Select(id => game.Players[id].Name));
    }
}
