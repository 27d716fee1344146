using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Reusable UI list items. GetItem hands out an active copy of the Resources prefab of that name,
/// taking a recycled one first; RecyleItem hides the given items and keeps them for the next
/// GetItem of the same prefab.
/// </summary>
public class ItemPool
{
    private Dictionary<string, List<GameObject>> freeItems = new Dictionary<string, List<GameObject>>();
    private Dictionary<GameObject, string> itemPrefabs = new Dictionary<GameObject, string>();

    public GameObject GetItem(string name)
    {
        GameObject item = null;
        List<GameObject> free;
        if (freeItems.TryGetValue(name, out free))
        {
            // Items destroyed meanwhile (a scene change) compare equal to null and are dropped. The
            // oldest goes first, so a list built again keeps its rows' order.
            while (item == null && free.Count > 0)
            {
                item = free[0];
                free.RemoveAt(0);
            }
        }
        if (item == null)
        {
            item = Object.Instantiate(Resources.Load(name)) as GameObject;
            itemPrefabs[item] = name;
        }
        item.SetActiveRecursively(true);
        return item;
    }

    public void RecyleItem(List<GameObject> items)
    {
        for (int i = 0; i < items.Count; i++)
        {
            GameObject item = items[i];
            string name;
            if (item == null || !itemPrefabs.TryGetValue(item, out name))
            {
                continue;
            }
            item.SetActiveRecursively(false);
            List<GameObject> free;
            if (!freeItems.TryGetValue(name, out free))
            {
                free = new List<GameObject>();
                freeItems.Add(name, free);
            }
            if (!free.Contains(item))
            {
                free.Add(item);
            }
        }
    }
}
