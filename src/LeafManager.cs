using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The falling leaves, its children.
/// </summary>
public class LeafManager : MonoBehaviour
{
    public void Init()
    {
        foreach (Image leaf in GetComponentsInChildren<Image>())
            leaf.gameObject.SetActive(false);
    }
}
