using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The prefabs the screen spawns.
/// </summary>
public class Prefabholder : zfMonoBehaviourSingleton<Prefabholder>
{
    /// <summary>The tile prefabs by id, 0 to 68.</summary>
    public GameObject[] TilePrefabs;
    public GameObject ContainerPrefab;

    public GameObject GetTile(int id) => TilePrefabs[id];

    public GameObject GetTileContainer() => ContainerPrefab;

    /// <summary>
    /// Despawns the tiles under content, then spawns a container with a tile for each id.
    /// </summary>
    public void LayOutTiles(Transform content, IEnumerable<int> ids)
    {
        foreach (TileGO tile in content.GetComponentsInChildren<TileGO>())
            TrashMan.despawn(tile.container.gameObject);
        foreach (int id in ids)
        {
            GameObject container = TrashMan.spawn(ContainerPrefab);
            container.transform.SetParent(content, false);
            TileGO tile = TrashMan.spawn(GetTile(id)).GetComponent<TileGO>();
            tile.container = container.transform;
            container.GetComponent<TileContainer>().Add(tile);
        }
    }
}
