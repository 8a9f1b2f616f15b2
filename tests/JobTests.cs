/*
 * Plays whole user actions on the game screen and checks the model and the interface afterwards.
 * Each test starts a local or online game and acts through the screen and helpers such as Drag and
 * SetTreasures on the slot-zero player. Asserts before Scene.Settle check immediate effects, and
 * those after it check the settled state. Expected treasure counts follow the costs in
 * GameLogicController.
 */
using garvoVo.Logic.INS.Model;
using System.IO;
using System.Linq;
using System.Text.Json;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// One test a job of the game screen.
/// </summary>
public class JobTests : ScreenTest
{
    /// <summary>
    /// Every player is local. Slot zero holds the first seat, which the game constructor awaits
    /// first, and shows its awaiting mark. The four common path tiles are shown in dealt order.
    /// </summary>
    [Fact]
    public void PlayButtonStartsALocalGameWithTheFirstPlayerAwaitedInSlotZero()
    {
        Game game = StartLocal();
        Assert.True(Holder.GetCurrentGameData().IsLocal);
        Assert.Equal(game.PlayerGuidsSorted, Holder.GetCurrentGameData().LocalPlayers);
        Assert.Equal(game.PlayerGuidsSorted[0], Screen.PlayerInfos[0].PlayerId);
        Assert.True(Screen.PlayerInfos[0].AwaitingMark.activeSelf);
        Assert.Equal(Game.CommonPathLength, game.CommonPath.Count);
        Assert.Equal(game.CommonPath, Tiles(CommonPathManager.Instance.Content));
    }

    /// <summary>
    /// ShowGame empties the chat at once, but the history appears only after Settle, because
    /// GameHub answers through Run.After with zero delay. A line reads as the sender's name, a
    /// colon and the text. Showing the ended game again still fills slot zero with Ann.
    /// </summary>
    [Fact]
    public void OpeningAnOnlineGameSetsUpTheChatAndLoadsItsHistoryAfterClearing()
    {
        Game game = StartOnline();
        MessageManager.GameHub.Post(game.Id, game.PlayerGuidsSorted[1], "hello");
        GameChatManager.Instance.Lines.Add("an older game's line");
        MessageManager.Instance.ShowGame(game.Id);
        Assert.Empty(GameChatManager.Instance.Lines);
        Scene.Settle();
        Assert.Equal(new[] { "Bob: hello" }, GameChatManager.Instance.Lines);
        Assert.Equal(game.PlayerGuidsSorted[0], GameChatManager.Instance.PlayerId);

        Screen.DisplayEndGame();
        MessageManager.Instance.ShowGame(game.Id);
        Scene.Settle();
        Assert.Equal("Ann", Screen.PlayerInfos[0].Name.text);
        Assert.Equal("The game is over", Screen.CallToAction.GetComponent<UnityEngine.UI.Text>().text);
    }

    /// <summary>
    /// With the second seat local, slot zero holds Bob and the others follow in seat order,
    /// wrapping round to Ann. The fourth slot is hidden with three players. Only Ann's board is
    /// shown, she being the first seat awaited. Undo and end turn come on once Bob is awaited and
    /// may end his turn.
    /// </summary>
    [Fact]
    public void TheHudPutsTheLocalPlayerInSlotZeroAndTheOthersInSeatOrder()
    {
        Game game = StartOnline(1);
        Assert.Equal(new[] { "Bob", "Cy", "Ann" }, Screen.PlayerInfos.Take(3).Select(info => info.Name.text));
        Assert.False(Screen.PlayerInfos[3].gameObject.activeSelf);
        Assert.True(Screen.PlayerInfos[1].transform.parent.gameObject.activeSelf);
        Assert.All(Screen.PlayerInfos.Skip(1), info => Assert.Equal("Enter", info.GetComponent<zfUGUITweener>().State));
        Assert.Equal(new[] { false, false, true, false }, Screen.PlayerInfos.Select(info => info.Board.gameObject.activeSelf));
        Assert.True(Screen.LeafsOpen);
        Assert.False(Screen.UndoButton.interactable);
        Assert.False(EndTurnButton.Instance.gameObject.activeSelf);

        game.AwaitingInputFromPlayers[0] = game.PlayerGuidsSorted[1];
        game.AwaitingEndTurnFromPlayers.Add(game.PlayerGuidsSorted[1]);
        Screen.UpdateHUDInfos();
        Scene.Settle();
        Assert.True(Screen.UndoButton.interactable);
        Assert.True(EndTurnButton.Instance.gameObject.activeSelf);
    }

    /// <summary>
    /// A slot's board button shows that board alone; with switching off, a click leaves the shown
    /// board as it was.
    /// </summary>
    [Fact]
    public void TheBoardOfAnotherSlotIsShownUnlessSwitchingIsOff()
    {
        StartLocal();
        Screen.OnShowBoardButtonClicked(1);
        Scene.Settle();
        Assert.Equal(new[] { false, true, false }, Screen.PlayerInfos.Take(3).Select(info => info.Board.gameObject.activeSelf));

        Screen.AllowBoardSwitching(false);
        Screen.OnShowBoardButtonClicked(2);
        Scene.Settle();
        Assert.True(Screen.PlayerInfos[1].Board.gameObject.activeSelf);
    }

    /// <summary>
    /// Toggling sets both the screen flag and the chat manager, with Enter and Exit transitions; in
    /// a local game the chat stays closed.
    /// </summary>
    [Fact]
    public void TheChatOpensAndClosesInAnOnlineGameOnly()
    {
        StartOnline();
        Screen.ToggleChatView();
        Assert.True(Screen.chatShown && GameChatManager.Instance.Shown);
        Assert.Equal("Enter", Screen.ChatTweener.State);
        Screen.ToGameView();
        Assert.False(Screen.chatShown || GameChatManager.Instance.Shown);
        Assert.Equal("Exit", Screen.ChatTweener.State);

        StartLocal();
        Screen.ToggleChatView();
        Assert.False(Screen.chatShown);
    }

    /// <summary>
    /// Opening the menu closes the chat and makes the black overlay catch input; a second call
    /// closes the menu again.
    /// </summary>
    [Fact]
    public void TheMenuOpensOverTheChatAndClosesAgain()
    {
        StartOnline();
        Screen.ToggleChatView();
        Screen.ToMenuView();
        Assert.True(Screen.menuShown && Screen.BlackMenu.raycastTarget);
        Assert.False(Screen.chatShown);
        Assert.Equal("Enter", Screen.MenuTweener.State);
        Screen.ToMenuView();
        Assert.False(Screen.menuShown || Screen.BlackMenu.raycastTarget);
        Assert.Equal("Exit", Screen.MenuTweener.State);
    }

    /// <summary>
    /// With no reason set, leaving reports quit, drops the current game and queues ToMenu. A set
    /// End_Reason is reported instead and is already reset to empty before any Settle.
    /// </summary>
    [Fact]
    public void BackToTheMainMenuReportsTheReasonAndLeavesTheGame()
    {
        StartLocal();
        Screen.ToMainMenuClicked();
        Scene.Settle();
        Assert.Equal(("match stop", "quit"), (Amplitude.Instance.Events.Last().name, Amplitude.Instance.Events.Last().properties["reason"]));
        Assert.Null(Holder.GetCurrentGameData());
        Assert.Equal("ToMenu", zfTransitionQueueManager.Instance.Current);

        StartLocal();
        Screen.End_Reason = "resigned";
        Screen.ToMainMenuClicked();
        Assert.Equal("resigned", Amplitude.Instance.Events.Last().properties["reason"]);
        Assert.Equal("", Screen.End_Reason);
    }

    /// <summary>
    /// With 4 berries, a berry on the bag leaves 3, and undo restores 4 and the old bag. After a
    /// second drag, again to 3, undo does nothing once no one is awaited, so 3 remains.
    /// </summary>
    [Fact]
    public void UndoBringsBackTheTurnsStartUnlessSlotZeroIsNotAwaited()
    {
        StartLocal();
        SetTreasures(4, 0, 0, 0);
        int[] bag = Slot0.Bag.ToArray();
        Drag(TreasureType.BERRY, Screen.Bag.transform.position);
        Assert.Equal(3, Slot0.Treasures[0]);
        Screen.OnUndoClicked();
        Scene.Settle();
        Assert.Equal(new[] { 4, 0, 0, 0 }, Slot0.Treasures);
        Assert.Equal(bag, Slot0.Bag);

        Drag(TreasureType.BERRY, Screen.Bag.transform.position);
        Game.AwaitingInputFromPlayers.Clear();
        Screen.OnUndoClicked();
        Scene.Settle();
        Assert.Equal(3, Slot0.Treasures[0]);
    }

    /// <summary>
    /// Choosing a board sends the scoreboard out. Ending the game sets GameEnd and empties the
    /// awaited list, as EndPhase does. The scoreboard also comes back, dragging stops and the
    /// reason becomes finished.
    /// </summary>
    [Fact]
    public void TheScoreboardComesInAndTheEndOfTheGameShowsIt()
    {
        StartLocal();
        zfUGUITweener scoreboard = Screen.Scoreboard.GetComponent<zfUGUITweener>();
        Screen.OnShowScoreboardButtonClicked();
        Assert.Equal("Enter", scoreboard.State);
        Screen.OnShowBoardButtonClicked(0);
        Assert.Equal("Exit", scoreboard.State);

        Screen.DisplayEndGame();
        Scene.Settle();
        Assert.Equal(GamePhase.GameEnd, Game.GamePhase);
        Assert.Empty(Game.AwaitingInputFromPlayers);
        Assert.Equal("Enter", scoreboard.State);
        Assert.True(Screen.ScoreboardButton.gameObject.activeSelf);
        Assert.False(TreasureDragHandler.DraggingAllowed);
        Assert.Equal("finished", Screen.End_Reason);
        Assert.Equal("The game is over", Screen.CallToAction.GetComponent<UnityEngine.UI.Text>().text);
    }

    /// <summary>
    /// 2 berries become 1. The old bag goes to the pile's end before the draw, so the new bag is
    /// the pile's first three tiles and the pile is the rest followed by the old bag.
    /// </summary>
    [Fact]
    public void ABerryOnTheBagRefillsItFromThePile()
    {
        StartLocal();
        SetTreasures(2, 0, 0, 0);
        int[] bag = Slot0.Bag.ToArray();
        int[] pile = Game.Pile.ToArray();
        Drag(TreasureType.BERRY, Screen.Bag.transform.position);
        Assert.Equal(1, Slot0.Treasures[0]);
        Assert.Equal(pile.Take(Game.BagSize), Slot0.Bag);
        Assert.Equal(pile.Skip(Game.BagSize).Concat(bag), Game.Pile);
        Assert.True(TreasureDragHandler.DraggingAllowed && TileDragHandler.DraggingAllowed);
    }

    /// <summary>
    /// The dragged tile becomes the current tile on the floating plane. A new handler holding tile
    /// 68, the helper tile, then waits in the squirrel content.
    /// </summary>
    [Fact]
    public void ANutOnTheBoardLaysTheSquirrelTileThereAndANewOneWaits()
    {
        StartLocal();
        SetTreasures(0, 1, 0, 0);
        TileDragHandler first = scene.Tokens[1].squirrelDragHandler;
        Drag(TreasureType.NUT, Screen.Board.transform.position);
        Assert.Same(first.GetComponent<TileGO>(), TileControlManager.Instance.CurrentTile);
        Assert.True(first.transform.IsChildOf(Screen.FloatingBoardPlane));
        Assert.NotSame(first, scene.Tokens[1].squirrelDragHandler);
        Assert.Equal(68, Screen.SquirrelContent.GetComponentInChildren<TileGO>().Id);
        Assert.True(scene.Tokens[1].squirrelDragHandler.transform.IsChildOf(Screen.SquirrelContent));
    }

    /// <summary>
    /// Feather onto berry trades down for 1, so 4,0,0,1 becomes 5,0,0,0. Berry onto mushroom is two
    /// steps up and costs 1 &lt;&lt; 2 = 4, giving 1,0,1,0. Berry onto nut costs 2 with only 1
    /// held, so nothing changes and the nut token shakes: 10 aside at once, back to zero after
    /// Settle.
    /// </summary>
    [Fact]
    public void ATokenOnAnotherTradesDownForOneAndUpForTwoToTheSteps()
    {
        StartLocal();
        SetTreasures(4, 0, 0, 1);
        Drag(TreasureType.FEATHER, Slot(TreasureType.BERRY));
        Assert.Equal(new[] { 5, 0, 0, 0 }, Slot0.Treasures);
        Drag(TreasureType.BERRY, Slot(TreasureType.MUSHROOM));
        Assert.Equal(new[] { 1, 0, 1, 0 }, Slot0.Treasures);

        scene.Drag(TreasureType.BERRY, Slot(TreasureType.NUT));
        Assert.Equal(10f, TreasureCounterManager.Instance.Tokens[1].localPosition.x);
        Scene.Settle();
        Assert.Equal(Vector3.zero, TreasureCounterManager.Instance.Tokens[1].localPosition);
        Assert.Equal(new[] { 1, 0, 1, 0 }, Slot0.Treasures);
    }

    /// <summary>
    /// Pressing shows the type's enum name, MUSHROOM for token 2, and releasing empties the text.
    /// </summary>
    [Fact]
    public void PressingATokenShowsItsInfoInTheBagUntilReleased()
    {
        StartLocal();
        scene.Tokens[2].OnPointerDown(new PointerEventData());
        Assert.Equal("MUSHROOM", Screen.Bag.Info.text);
        scene.Tokens[2].OnPointerUp(new PointerEventData());
        Assert.Equal("", Screen.Bag.Info.text);
    }

    /// <summary>
    /// The call goes through MatchMakingManagerBase to GameHub, which records the id.
    /// </summary>
    [Fact]
    public void AnInvitationReachesTheServer()
    {
        scene.Matchmaking.InvitePlayerForGame("player-42");
        Assert.Equal(new[] { "player-42" }, MessageManager.GameHub.Invitations);
    }

    /// <summary>
    /// The files are named by the game id in persistentDataPath, here a fresh temp folder. The
    /// debug file adds a -debug suffix and nests the game under Data beside IsLocal.
    /// </summary>
    [Fact]
    public void SavingWritesTheGameAndTheDebugCopyAsJson()
    {
        Game game = StartLocal();
        Application.persistentDataPath = Directory.CreateTempSubdirectory().FullName;
        Screen.SaveCopy();
        Screen.SaveDebugCopy();
        JsonElement copy = JsonDocument.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, game.Id + ".json"))).RootElement;
        JsonElement debug = JsonDocument.Parse(File.ReadAllText(Path.Combine(Application.persistentDataPath, game.Id + "-debug.json"))).RootElement;
        Assert.Equal(game.Id, copy.GetProperty("Id").GetGuid());
        Assert.Equal(game.CommonPath, copy.GetProperty("CommonPath").EnumerateArray().Select(tile => tile.GetInt32()));
        Assert.True(debug.GetProperty("IsLocal").GetBoolean());
        Assert.Equal(game.Id, debug.GetProperty("Data").GetProperty("Id").GetGuid());
    }
}
