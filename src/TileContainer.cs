using UnityEngine;

/// <summary>
/// The place a tile goes back to.
/// </summary>
public class TileContainer : MonoBehaviour
{
    public void Add(TileGO tile)
    {
        tile.transform.SetParent(transform);
        tile.transform.localPosition = Vector3.zero;
    }
}
