/*
 * A player's panel on the screen. InitPlayerInfo clears it to no player and empties its paths.
 * UpdateInfo binds the panel and its board to a player id, then fills in the name, the awaiting
 * mark, the treasure counts and the bag tiles from the game. The minimap and the tile states are
 * updated separately from the same game.
 */
using garvoVo.Logic.INS.Model;
using System;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One player's panel: name, treasures, bag tiles, minimap and board.
/// </summary>
public class PlayerInfo : MonoBehaviour
{
    public Guid PlayerId;
    public BoardGO Board;
    public Image MinimapGlow;
    public GameObject Minimap;
    public PlayerPathGO[] playerPaths;
    public Text Name;
    public GameObject AwaitingMark;
    /// <summary>A counter per treasure type, in type order.</summary>
    public Text[] Treasures;

    public void InitPlayerInfo()
    {
        PlayerId = Guid.Empty;
        Name.text = "";
        AwaitingMark.SetActive(false);
        foreach (Text treasure in Treasures)
            treasure.text = "";
        foreach (PlayerPathGO path in playerPaths)
            path.InitPlayerPath();
    }

    /// <summary>
    /// Null for an empty or unknown id, so the minimap hides for an unbound panel.
    /// </summary>
    public Player GetPlayer(Game game) => game.Players.TryGetValue(PlayerId, out Player player) ? player : null;

    public void UpdateInfo(Guid playerId, bool awaited, Game game)
    {
        PlayerId = playerId;
        Board.PlayerId = playerId;
        // Unlike GetPlayer, the indexer throws when the id is not in the game.
        Player player = game.Players[playerId];
        Name.text = player.Name;
        AwaitingMark.SetActive(awaited);
        for (int i = 0; i < Treasures.Length; i++)
            Treasures[i].text = player.Treasures[i].ToString();
        // Only the first path row receives the bag tiles.
        Prefabholder.Instance.LayOutTiles(playerPaths[0].Content, player.Bag);
    }

    public void UpdateMinimap(Game game) => Minimap.SetActive(GetPlayer(game) != null);

    public void UpdateTileStates(Game game)
    {
        foreach (PlayerPathGO path in playerPaths)
        {
            foreach (TileGO tile in path.Content.GetComponentsInChildren<TileGO>())
                tile.UpdateState(game);
        }
    }
}
