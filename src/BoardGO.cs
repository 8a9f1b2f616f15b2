using System;
using UnityEngine;

/// <summary>
/// The board of the player whose id it holds.
/// </summary>
public class BoardGO : MonoBehaviour
{
    public Guid PlayerId;
}
