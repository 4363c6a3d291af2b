/*
 * Loads the prefab at Resources path Prefabs/DontDestoy and instantiates it at game start, without
 * any scene referencing it.
 */
using UnityEngine;

public static class PrefabInitLoader
{
    [RuntimeInitializeOnLoadMethod]
    static void RuntimeInit()
    {
        var prefab = Resources.Load<Object>("Prefabs/DontDestoy");
        Object.Instantiate(prefab);
    }
}
