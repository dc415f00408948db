/*
 * Keeps a list of ItemSelector components that register and unregister themselves by reference,
 * alongside a selection direction enum.
 */
using System.Collections.Generic;
using UnityEngine;

public class ItemSelectorManager : MonoBehaviour
{
    private List<ItemSelector> itemSelectors = new List<ItemSelector>();
    ItemSelector selectedItem;

    public enum SelectionDirection { UP, DOWN, LEFT, RIGHT }

    public void RegisterItem(ItemSelector itemSelector)
    {
        // There is no duplicate check: registering twice adds two entries, and Remove drops only
        // the first.
        itemSelectors.Add(itemSelector);
    }

    public void UnregisterItem(ItemSelector itemSelector)
    {
        itemSelectors.Remove(itemSelector);
    }

    public ItemSelector GetItem(SelectionDirection direction)
    {
        ItemSelector nextItemSelector = null;

        for (int i = 0; i < itemSelectors.Count; i++)
        {

        }

        return nextItemSelector;
    }
}
