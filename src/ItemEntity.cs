/*
 * Plain data holder for an item's integer id, name, string id and Items value, with public fields.
 */
using UnityEngine;

public class ItemEntity
{
    public int itemId;
    public string name;
    public string id;
    public Items type;
}
