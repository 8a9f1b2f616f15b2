/*
 * Finds another known game that awaits one of its own local players and shows a button that leads
 * there. UpdateData must run before UpdateHUD for the button to match the current games.
 */
using garvoVo.Logic.INS.Model;
using System;
using System.Linq;
using UnityEngine.UI;

/// <summary>
/// Leads to another game that waits for one of its local players.
/// </summary>
public class GoToNextGameManager : zfMonoBehaviourSingleton<GoToNextGameManager>
{
    public Button NextGameButton;
    Guid nextGame;

    public void Init()
    {
        nextGame = Guid.Empty;
        UpdateHUD();
    }

    public void UpdateData()
    {
        GameHolderBase<Game, Player, Statistics> holder = GameHolderBase<Game, Player, Statistics>.Instance;
        // With no match FirstOrDefault gives a default pair whose Key is Guid.Empty, which hides
        // the button.
        nextGame = holder.Games.FirstOrDefault(g => g.Key != holder.CurrentGameId && g.Value.Data.AwaitingInputFromPlayers.Any(g.Value.LocalPlayers.Contains)).Key;
    }

    public void UpdateHUD() => NextGameButton.gameObject.SetActive(nextGame != Guid.Empty);

    public void GoToNextGame() => MessageManager.Instance.ShowGame(nextGame);
}
