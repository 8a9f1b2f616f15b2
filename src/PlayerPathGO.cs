using System;
using UnityEngine;

/// <summary>
/// A row of a player's tiles.
/// </summary>
public class PlayerPathGO : MonoBehaviour
{
    public Transform Content;

    public void InitPlayerPath() => Prefabholder.Instance.LayOutTiles(Content, Array.Empty<int>());
}
