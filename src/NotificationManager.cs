using System;

/// <summary>
/// Tells the UI when the player lacks an item for something, and when an item's amount changed.
/// </summary>
public static class NotificationManager
{
    public delegate void ItemLackHandler(Items item, int amount, string reason);

    public static event ItemLackHandler ItemLack;
    public static event Action<Items> ItemChanged;

    public static void RaiseItemLack(Items items, int amount, string showWindow = "")
    {
        ItemLack?.Invoke(items, amount, showWindow);
    }

    public static void RaiseItemChanged(Items item)
    {
        ItemChanged?.Invoke(item);
    }
}
