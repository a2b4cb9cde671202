/*
 * Hands out the items of a fixed array in random order, round after round, from a working list
 * that refills from the whole array once it is empty.
 */
using System.Collections.Generic;
using UnityEngine;

public class MagicBag<T>
{
    private readonly T[] items;
    private readonly List<T> remainingItems = new List<T>();

    public MagicBag(T[] items)
    {
        this.items = items;
    }

    // A random item, none again until all were picked
    public T Pick()
    {
        if (remainingItems.Count == 0)
        {
            remainingItems.AddRange(items);
        }

        // The int overload of Random.Range excludes its upper bound, so index is always a valid
        // position in the list.
        int index = Random.Range(0, remainingItems.Count);
        T item = remainingItems[index];
        remainingItems.RemoveAt(index);

        return item;
    }
}
