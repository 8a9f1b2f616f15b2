using garvoVo.Logic.INS.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// Each test builds the game screen as the example does and plays it through its own entry points.
/// </summary>
public abstract class ScreenTest
{
    private protected readonly Scene scene = new Scene();

    private protected MainGameScreenManager Screen => scene.Screen;

    protected static GameHolderBase<Game, Player, Statistics> Holder => GameHolderBase<Game, Player, Statistics>.Instance;

    protected static Game Game => Holder.GetCurrentGameData().Data;

    protected Player Slot0 => Screen.PlayerInfos[0].GetPlayer(Game);

    protected static IEnumerable<int> Tiles(Transform content) => content.GetComponentsInChildren<TileGO>().Select(tile => tile.Id);

    protected static Vector3 Slot(TreasureType type) => TreasureCounterManager.Instance.Tokens[(int) type].position;

    protected Game StartLocal()
    {
        scene.Menu.StartLocalGame("Ann", "Bob", "Cy");
        Scene.Settle();
        return Game;
    }

    /// <summary>An online game of Ann, Bob and Cy, in which the player at the given seat plays here.</summary>
    protected Game StartOnline(int localSeat = 0)
    {
        Game game = new Game(new[] { "Ann", "Bob", "Cy" }, 7);
        Holder.Games[game.Id] = new GameData<Game, Player, Statistics> { Data = game, LocalPlayers = { game.PlayerGuidsSorted[localSeat] } };
        MessageManager.Instance.ShowGame(game.Id);
        Scene.Settle();
        return game;
    }

    /// <summary>The server reports the slot-0 player's treasures, and the turn goes on from there.</summary>
    protected void SetTreasures(params int[] treasures)
    {
        Slot0.Treasures = treasures;
        MessageManager.Instance.InteractionPlayerTurn(Game.CurrentPlayer);
        Screen.UpdateHUDInfos(true);
        Scene.Settle();
    }

    protected void Drag(TreasureType type, Vector3 target)
    {
        scene.Drag(type, target);
        Scene.Settle();
    }
}
