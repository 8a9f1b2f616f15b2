/*
 * Holds one grayscale material, created with the holder, for callers to share.
 */
using UnityEngine;

public class MaterialHolder : zfMonoBehaviourSingleton<MaterialHolder>
{
    public Material GrayScale = new Material();

    public Material GetGrayScale() => GrayScale;
}
