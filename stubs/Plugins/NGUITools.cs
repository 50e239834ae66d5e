// Stand-in for NGUI's NGUITools: only AddChild, which the puzzle game uses to place its puzzle prefab.
using UnityEngine;

public static class NGUITools
{
    // Copies the prefab under parent with an identity local transform.
    public static GameObject AddChild(GameObject parent, GameObject prefab)
    {
        GameObject go = (GameObject)UnityEngine.Object.Instantiate(prefab);
        if (parent != null)
        {
            Transform t = go.transform;
            t.parent = parent.transform;
            t.localPosition = Vector3.zero;
            t.localRotation = Quaternion.identity;
            t.localScale = Vector3.one;
        }
        return go;
    }
}
