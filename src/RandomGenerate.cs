/*
 * Random picks from piece lists; index ranges are [min, max) as in Random.Range.
 */
using System.Collections.Generic;
using UnityEngine;

public static class RandomGenerate
{
    public static GameObject GetRandom(List<GameObject> list)
    {
        return GetRandom(list, 0, list.Count);
    }

    public static GameObject GetRandom(List<GameObject> list, int min, int max)
    {
        // Int Random.Range leaves out max, so with min 0 and max 3 the index is 0, 1 or 2; an
        // empty list gives index 0, and the lookup then throws.
        return list[Random.Range(min, max)];
    }

    public static ItemBase GetRandomItem(List<GameObject> list)
    {
        return GetRandom(list).GetComponent<ItemBase>();
    }

    public static ItemBase GetRandomItem(List<GameObject> list, int min, int max)
    {
        return GetRandom(list, min, max).GetComponent<ItemBase>();
    }

    public static ItemBase GetRandomItemExcept(List<GameObject> list, string name)
    {
        // Every object with exactly that name is dropped before the pick, so the other overloads
        // choose only among the rest.
        return GetRandomItem(list.FindAll(go => go.name != name));
    }

    public static ItemBase GetRandomItem(List<ItemBase> list)
    {
        return list[Random.Range(0, list.Count)];
    }
}
