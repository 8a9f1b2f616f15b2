/*
 * Turns requests from the screen into changes to the current game and shows the results on the
 * game screen. A local game is created and stored in the game holder, then shown; later requests
 * find that game through the holder's current id, apply GameLogicController's rules and refresh
 * the HUD. ShowGame must set the current id before anything calls GetCurrentGameData, which gives
 * null for an id the holder lacks. At the start of a local player's turn, the game is stored for
 * undo and dragging is turned on; when the game ends, dragging is turned off and the scoreboard
 * comes in.
 */
using garvoVo.BaseLogic.BaseModel;
using garvoVo.Logic.INS.Controller;
using garvoVo.Logic.INS.Model;
using garvoVo.Services;
using System;
using System.Collections.Generic;

/// <summary>
/// The hub between the screen, the rules and the server: requests go in here, and the answers
/// are shown on the game screen.
/// </summary>
public class MessageManager : zfMonoBehaviourSingleton<MessageManager>, IINSMessageManager
{
    public static GameHub GameHub = new GameHub();

    public List<object> QueuedServerMessages = new List<object>();

    static GameHolderBase<Game, Player, Statistics> Holder => GameHolderBase<Game, Player, Statistics>.Instance;

    static MainGameScreenManager Screen => MainGameScreenManager.Instance;

    public void ClearQueues() => QueuedServerMessages.Clear();

    public void RequestStartLocalGame(string[] names, IAdditionalGameData data)
    {
        Game game = new Game(names, ((INSAdditionalData) data).RandomSeed);
        // Every player of a local game is listed as local, so InteractionPlayerTurn lets each of
        // them drag while they are awaited.
        Holder.Games[game.Id] = new GameData<Game, Player, Statistics> { Data = game, IsLocal = true, LocalPlayers = new List<Guid>(game.PlayerGuidsSorted) };
        ShowGame(game.Id);
    }

    public void ShowGame(Guid gameId)
    {
        Holder.CurrentGameId = gameId;
        Screen.InitGameScreen(false, false, gameId);
        GameData<Game, Player, Statistics> data = Holder.GetCurrentGameData();
        if (data.IsLocal)
        {
            DisplayFocusPlayer(data.Data.CurrentPlayer, true);
            InteractionPlayerTurn(data.Data.CurrentPlayer);
        }
        zfTransitionQueueManager.Instance.Play("PlayStart");
    }

    /// <summary>
    /// Shows the player's board; a switch the user asked for waits until switching is allowed.
    /// </summary>
    public void DisplayFocusPlayer(Guid player, bool newTurn)
    {
        if (!newTurn && !Screen.BoardSwitchingAllowed)
            return;
        Screen.SetFocusPlayer(player, newTurn);
    }

    /// <summary>
    /// A local player's turn keeps the game as it stands for undo and lets the tokens be dragged.
    /// </summary>
    public void InteractionPlayerTurn(Guid player)
    {
        GameData<Game, Player, Statistics> data = Holder.GetCurrentGameData();
        // Both checks are needed: a remote player's turn in an online game turns dragging off even
        // though the game awaits input.
        bool local = data.LocalPlayers.Contains(player) && data.Data.AwaitingInputFromPlayers.Contains(player);
        if (local)
            Screen.LastStadium = new Game(data.Data);
        Screen.AllowDragging(local);
    }

    public void RequestRefillBag(Guid player)
    {
        // With no berry the rules change nothing, yet the HUD still refreshes and dragging is
        // still turned on.
        GameLogicController.RefillBag(Holder.GetCurrentGameData().Data, player);
        Screen.UpdateHUDInfos(true);
        Screen.AllowDragging(true);
    }

    public void RequestExchangeTreasures(Guid player, TreasureType give, TreasureType want)
    {
        // Giving BERRY (0) for FEATHER (3) costs 1 << 3 = 8 berries, and trading down costs one;
        // with too few, nothing changes.
        GameLogicController.ExchangeTreasures(Holder.GetCurrentGameData().Data, player, give, want);
        Screen.UpdateHUDInfos(true);
    }

    public void RequestRevertToLastStadium() => Screen.RevertToLastStadium();

    public void RequestBackToMenu(bool instant)
    {
        Screen.Cleanup();
        // After this, GetCurrentGameData gives null until another game is shown.
        Holder.CurrentGameId = Guid.Empty;
        if (!instant)
            zfTransitionQueueManager.Instance.Play("ToMenu");
    }

    public void ShowGameEnded()
    {
        Screen.AllowDragging(false);
        Screen.ScoreboardButton.gameObject.SetActive(true);
        Screen.Scoreboard.Enter();
        Screen.End_Reason = "finished";
        // The call-to-action text is set only after the HUD refresh has finished.
        Screen.UpdateHUDInfos().Done(() => Screen.CallToAction.UpdateText(Holder.GetCurrentGameData().Data));
    }
}
