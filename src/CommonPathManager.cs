/*
 * Keeps the on-screen common path in step with the game's common path. It remembers the ids it
 * last laid out and lays the tiles out again only when they differ or a reload is forced.
 */
using garvoVo.Logic.INS.Model;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// The path of tiles all players share.
/// </summary>
public class CommonPathManager : zfMonoBehaviourSingleton<CommonPathManager>
{
    public Transform Content;
    List<int> shown = new List<int>();

    public void InitCommonPath()
    {
        shown.Clear();
        Prefabholder.Instance.LayOutTiles(Content, shown);
    }

    public void UpdateContent(Game game, bool forceReload)
    {
        if (!forceReload && shown.SequenceEqual(game.CommonPath))
            return;
        // A copy is kept, so later changes to the game's list show up as a difference on the next
        // call.
        shown = new List<int>(game.CommonPath);
        Prefabholder.Instance.LayOutTiles(Content, shown);
    }

    public void UpdateTileStates(Game game)
    {
        foreach (TileGO tile in Content.GetComponentsInChildren<TileGO>())
            tile.UpdateState(game);
    }
}
