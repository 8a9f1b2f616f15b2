/*
 * Shows the animal tiles under Content together with their button. The button is hidden on init,
 * shown until the game ends, and interactable only while at least one animal tile is placeable,
 * which depends on each tile's state being refreshed from the game first.
 */
using garvoVo.Logic.INS.Model;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The animal tiles and the button that opens them.
/// </summary>
public class AnimalsManager : zfMonoBehaviourSingleton<AnimalsManager>
{
    public Transform Content;
    public Button AnimalsButton;

    public void InitAnimals() => AnimalsButton.gameObject.SetActive(false);

    public void UpdateContent(Game game) => AnimalsButton.gameObject.SetActive(game.GamePhase != GamePhase.GameEnd);

    public void UpdateTileStates(Game game)
    {
        foreach (TileGO tile in Content.GetComponentsInChildren<TileGO>())
            tile.UpdateState(game);
    }

    public void UpdateAnimalsButton(bool newTurn) => AnimalsButton.interactable = Content.GetComponentsInChildren<TileGO>().Any(tile => tile.IsPlaceable());
}
