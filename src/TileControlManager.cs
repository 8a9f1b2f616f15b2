using Promises;
using UnityEngine.UI;

/// <summary>
/// The tile lying on the board to be placed.
/// </summary>
public class TileControlManager : zfMonoBehaviourSingleton<TileControlManager>
{
    public TileGO CurrentTile;
    public Button ConfirmButton;

    /// <summary>
    /// The current tile goes back to its container, which takes one movement.
    /// </summary>
    public Promise PlaceBack()
    {
        Deferred placed = new Deferred();
        TileGO tile = CurrentTile;
        CurrentTile = null;
        if (tile == null)
            placed.Resolve();
        else
        {
            Run.After(ParameterHolder.Instance.GUIMovementDuration, () =>
            {
                tile.container.GetComponent<TileContainer>().Add(tile);
                placed.Resolve();
            });
        }
        return placed.Promise();
    }

    public void ExitInstant()
    {
        if (CurrentTile)
            CurrentTile.container.GetComponent<TileContainer>().Add(CurrentTile);
        CurrentTile = null;
    }

    public void UpdateCanConfirm() => ConfirmButton.interactable = CurrentTile && CurrentTile.IsPlaceable();
}
