using UnityEngine;

/// <summary>
/// Marks the panel of the player whose turn it is.
/// </summary>
public class ActivePlayerMarkerGO : MonoBehaviour
{
    public void Init() => gameObject.SetActive(false);

    public void SelectPlayer(int slot)
    {
        gameObject.SetActive(slot >= 0);
        if (slot >= 0)
            transform.position = MainGameScreenManager.Instance.PlayerInfos[slot].transform.position;
    }
}
