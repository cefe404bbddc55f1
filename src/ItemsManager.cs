/*
 * Keeps the carried items as a list in pick-up order with no duplicates: AddItem and AddItems skip
 * items already held, RemoveItem logs only when something was removed, and GetAllItems hands out a
 * copy. ShowBar and HideBar set a flag and log.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The items the player carries, shown on the item bar.
/// </summary>
public class ItemsManager : Singleton<ItemsManager>
{
    public enum GAME_ITEMS
    {
        S7_ScrewDriver, S7_ToiletPaper, S7_Wheel,
        S27_Coin, S31_Coin, S31_Coin2, S35_Cable, S37_Mask, S46_Bycicle,
        S50_Funnel, S51_Bar1, S51_Bar2, S51_Coin1, S51_Coin2, S51_Coin3,
        S52_Coin1, S52_Coin2, S53_Coin1, S53_Coin2, S53_Hook, S53_Rope,
        S54_Coin1, S54_Coin2, S54_Manuela, S55_Flower,
        S56_Flower1, S56_Flower2, S56_Flower3, S56_Flower4, S56_Flower5
    }

    /// <summary>
    /// Order of adding is kept; ClearItems empties it without logging.
    /// </summary>
    private List<GAME_ITEMS> mItems = new List<GAME_ITEMS>();
    private bool mBarShown = true;

    protected ItemsManager() {}

    public void AddItem(GAME_ITEMS item)
    {
        if (!mItems.Contains(item))
        {
            mItems.Add(item);
            Debug.Log("Item added: " + item);
        }
    }

    public void RemoveItem(GAME_ITEMS item)
    {
        if (mItems.Remove(item))
        {
            Debug.Log("Item removed: " + item);
        }
    }

    public bool HaveItem(GAME_ITEMS item)
    {
        return mItems.Contains(item);
    }

    public GAME_ITEMS[] GetAllItems()
    {
        // ToArray returns a new array, so changing it leaves the held items as they are.
        return mItems.ToArray();
    }

    /// <summary>
    /// Duplicates inside the array are dropped too: {S7_Wheel, S7_Wheel} adds one item.
    /// </summary>
    public void AddItems(GAME_ITEMS[] items)
    {
        foreach (GAME_ITEMS item in items)
        {
            AddItem(item);
        }
    }

    public void ClearItems()
    {
        mItems.Clear();
    }

    public void ShowBar()
    {
        mBarShown = true;
        Debug.Log("Item bar shown: " + string.Join(", ", mItems));
    }

    public void HideBar()
    {
        mBarShown = false;
        Debug.Log("Item bar hidden");
    }
}
