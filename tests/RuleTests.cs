/*
 * Tests the game's rules: dragging treasure tokens, the tutorial's step gating and undo, focus
 * switches between player boards, the lap-end squirrel tile, and the seeded deal with its payment
 * checks. Most tests start a local three-player game and set slot 0's treasures. They then act
 * through the screen's own entry points and settle the scene before asserting. The last test works
 * on a Game directly, without the screen.
 */
using garvoVo.Logic.INS.Controller;
using garvoVo.Logic.INS.Model;
using System.Linq;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

/// <summary>
/// The rules the jobs rest on.
/// </summary>
public class RuleTests : ScreenTest
{
    [Fact]
    public void ADragDoesNothingWhileDraggingIsOffTheTokenIsNotDragableOrThePanelIsDown()
    {
        StartLocal();
        SetTreasures(5, 0, 0, 0);
        Vector3 bag = Screen.Bag.transform.position;
        Screen.AllowDragging(false);
        // Each blocking condition is switched on alone and undone before the next one, so each of
        // the three drags is refused for one reason only, and the berry count must stay at 5.
        Drag(TreasureType.BERRY, bag);
        Screen.AllowDragging(true);
        scene.Tokens[0].SetDragable(false);
        Drag(TreasureType.BERRY, bag);
        scene.Tokens[0].SetDragable(true);
        Screen.BlockDragDrop = true;
        Drag(TreasureType.BERRY, bag);
        Assert.Equal(5, Slot0.Treasures[0]);

        // With all three conditions cleared, the same drag into the bag takes one berry, so 5
        // becomes 4.
        Screen.BlockDragDrop = false;
        Drag(TreasureType.BERRY, bag);
        Assert.Equal(4, Slot0.Treasures[0]);
    }

    /// <summary>
    /// Only the vertical token moved straight up by 20 is expected to reach Dragging. The same 20
    /// up on a horizontal token, a diagonal 20,20 on a vertical one, any move with None, and a 5,5
    /// move with Both all stay at TriggerDist.
    /// </summary>
    [Theory]
    [InlineData(DragTriggerDir.Both, 5f, 5f, DragState.TriggerDist)]
    [InlineData(DragTriggerDir.Vertical, 20f, 20f, DragState.TriggerDist)]
    [InlineData(DragTriggerDir.Vertical, 0f, 20f, DragState.Dragging)]
    [InlineData(DragTriggerDir.Horizontal, 0f, 20f, DragState.TriggerDist)]
    [InlineData(DragTriggerDir.None, 20f, 20f, DragState.TriggerDist)]
    public void ADragStartsOnlyPastTheTriggerDistanceInAnAllowedDirection(DragTriggerDir dir, float x, float y, DragState state)
    {
        StartLocal();
        SetTreasures(5, 0, 0, 0);
        TreasureDragHandler berry = scene.Tokens[0];
        berry.DragTriggerDir = dir;
        // The pointer starts on the token itself, so the offset added below is the whole drag
        // distance.
        Input.mousePosition = berry.transform.position;
        berry.OnBeginDrag(new PointerEventData());
        Input.mousePosition += new Vector3(x, y);
        berry.OnDrag(new PointerEventData());
        Assert.Equal(state, berry.DragState);
        // Ending the drag returns the token to Waiting from either state, and no berry is spent.
        berry.OnEndDrag(new PointerEventData());
        Assert.Equal(DragState.Waiting, berry.DragState);
        Assert.Equal(5, Slot0.Treasures[0]);
    }

    [Fact]
    public void TheTutorialAllowsOnlyTheStepItAsksForAndKeepsItsStepThroughUndo()
    {
        StartLocal();
        SetTreasures(0, 1, 0, 1);
        Screen.InitGameScreen(false, true, Game.Id);
        MessageManager.Instance.DisplayFocusPlayer(Game.CurrentPlayer, true);
        MessageManager.Instance.InteractionPlayerTurn(Game.CurrentPlayer);
        Scene.Settle();
        Assert.False(Screen.UndoButton.interactable);
        // The tutorial asks for a different exchange, so this feather-to-berry drag must leave the
        // treasures untouched.
        Drag(TreasureType.FEATHER, Slot(TreasureType.BERRY));
        Assert.Equal(new[] { 0, 1, 0, 1 }, Slot0.Treasures);

        // Viewing another board and coming back is what makes undo clickable here; after the third
        // click, slot 0's board is still expected to be shown.
        Screen.OnShowBoardButtonClicked(1);
        Scene.Settle();
        Screen.OnShowBoardButtonClicked(0);
        Scene.Settle();
        Assert.True(Screen.UndoButton.interactable);
        Screen.OnShowBoardButtonClicked(1);
        Scene.Settle();
        Assert.True(Screen.PlayerInfos[0].Board.gameObject.activeSelf);

        // Undo must keep the tutorial at step 3, where the nut-to-berry drag it asks for succeeds:
        // {0,1,0,1} becomes {1,0,0,1}.
        Screen.OnUndoClicked();
        Scene.Settle();
        Assert.Equal(3, TutorialHelper.Instance.Step);
        Drag(TreasureType.NUT, Slot(TreasureType.BERRY));
        Assert.Equal(new[] { 1, 0, 0, 1 }, Slot0.Treasures);
    }

    [Fact]
    public void FocusingTheSamePlayerDoesNotRedrawAndASwitchDuringASwitchFollowsIt()
    {
        StartLocal();
        // Focusing the player already in focus resolves at once.
        Assert.True(Screen.SetFocusPlayer(Screen.FocusPlayer).IsResolved);

        Screen.SetFocusPlayer(Game.PlayerGuidsSorted[1]);
        // This switch is asked for while the first is still running. It resolves only once the
        // scene settles, and then seat 2's board is shown and seat 1's is hidden.
        Promises.Promise second = Screen.SetFocusPlayer(Game.PlayerGuidsSorted[2]);
        Assert.False(second.IsResolved);
        Scene.Settle();
        Assert.True(second.IsResolved);
        Assert.True(Screen.PlayerInfos[2].Board.gameObject.activeSelf);
        Assert.False(Screen.PlayerInfos[1].Board.gameObject.activeSelf);
    }

    [Fact]
    public void TheSquirrelTileIsEnlargedAtLapEndOnlyWhenNoOtherTileCanBePlaced()
    {
        Game game = StartLocal();
        Transform squirrel = Screen.SquirrelContent.parent;
        // Emptying every bag and the common path leaves no other tile that can be placed.
        foreach (Player player in game.Players.Values)
            player.Bag.Clear();
        game.CommonPath.Clear();
        game.GamePhase = GamePhase.LapEnd;
        Screen.UpdateHUDInfos(true);
        Scene.Settle();
        Assert.Equal(Vector3.one * 1.2f, squirrel.localScale);

        // Back in play, the squirrel tile returns to normal size.
        game.GamePhase = GamePhase.PLAYING;
        Screen.UpdateTileStates();
        Assert.Equal(Vector3.one, squirrel.localScale);
    }

    [Fact]
    public void TheDealIsSeededAndTheRulesRefuseWhatThePlayerCannotPay()
    {
        // The same names and seed 3 must deal the same common path. The ids 0 to 67 must each
        // appear exactly once across the path, the bags and the pile.
        Game game = new Game(new[] { "Ann", "Bob" }, 3);
        Assert.Equal(game.CommonPath, new Game(new[] { "Ann", "Bob" }, 3).CommonPath);
        Assert.Equal(Enumerable.Range(0, 68), game.CommonPath.Concat(game.Players.Values.SelectMany(p => p.Bag)).Concat(game.Pile).OrderBy(t => t));

        Player ann = game.Players[game.PlayerGuidsSorted[0]];
        ann.Treasures = new[] { 7, 0, 0, 1 };
        int[] bag = ann.Bag.ToArray();
        // An exchange of berries for a feather is refused here, so the treasures stay unchanged.
        GameLogicController.ExchangeTreasures(game, ann.Id, TreasureType.BERRY, TreasureType.FEATHER);
        Assert.Equal(new[] { 7, 0, 0, 1 }, ann.Treasures);
        // With no berries left, refilling the bag is refused too, leaving both the treasures and
        // the bag as they were.
        ann.Treasures[0] = 0;
        GameLogicController.RefillBag(game, ann.Id);
        Assert.Equal(new[] { 0, 0, 0, 1 }, ann.Treasures);
        Assert.Equal(bag, ann.Bag);
    }
}
