using garvoVo.Logic.INS.Model;
using UnityEngine;

/// <summary>
/// A seat's boot, shown while a player sits there.
/// </summary>
public class BootGO : MonoBehaviour
{
    public int Seat;

    public void Init() => gameObject.SetActive(false);

    public void UpdateContent(Game game) => gameObject.SetActive(game.PlayerGuidsSorted.Count > Seat);
}
