// Replacement for the EZ GUI plug-in: UIScrollList (its items in order; scrolling to an item snaps after the scroll time and calls the item-snapped delegates).
using System.Collections.Generic;
using UnityEngine;

public class UIScrollList : MonoBehaviour
{
    private readonly List<IUIListObject> items = new List<IUIListObject>();
    private ItemSnappedDelegate snappedDelegates;
    private int scrollTarget = -1;
    private float scrollLeft;

    // EZ GUI's scroll position: 0 at the first item, 1 at the last (where the list last snapped).
    public float ScrollPosition { get; private set; }

    public int Count
    {
        get { return items.Count; }
    }

    public IUIListObject GetItem(int index)
    {
        return index >= 0 && index < items.Count ? items[index] : null;
    }

    // The list takes the IUIListObject on itemGO as its next item.
    public void AddItem(GameObject itemGO)
    {
        foreach (MonoBehaviour mb in itemGO.GetComponents<MonoBehaviour>())
        {
            if (mb is IUIListObject)
            {
                items.Add((IUIListObject)mb);
                return;
            }
        }
        Debug.LogWarning("EZ GUI: " + itemGO.name + " is not a list item");
    }

    public void AddItemSnappedDelegate(ItemSnappedDelegate del)
    {
        snappedDelegates += del;
    }

    public void ScrollToItem(int index, float scrollTime)
    {
        ScrollToItem(index, scrollTime, EZAnimation.EASING_TYPE.Linear);
    }

    public void ScrollToItem(int index, float scrollTime, EZAnimation.EASING_TYPE easing)
    {
        if (index < 0 || index >= items.Count)
        {
            return;
        }
        scrollTarget = index;
        scrollLeft = scrollTime;
        if (scrollTime <= 0f)
        {
            Snap();
        }
    }

    void Update()
    {
        if (scrollTarget < 0)
        {
            return;
        }
        scrollLeft -= Time.deltaTime;
        if (scrollLeft <= 0f)
        {
            Snap();
        }
    }

    private void Snap()
    {
        int index = scrollTarget;
        scrollTarget = -1;
        ScrollPosition = items.Count > 1 ? (float)index / (items.Count - 1) : 0f;
        if (snappedDelegates != null && index < items.Count)
        {
            snappedDelegates(items[index]);
        }
    }
}
