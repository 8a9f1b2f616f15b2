// Stand-in for the object pool plug-in (not this project's code): spawning copies the prefab,
// despawning puts the object aside.
using UnityEngine;

public static class TrashMan
{
    public static GameObject spawn(GameObject prefab)
    {
        GameObject go = Object.Instantiate(prefab);
        go.SetActive(true);
        return go;
    }

    public static void despawn(GameObject go)
    {
        go.SetActive(false);
        go.transform.SetParent(null);
    }
}
