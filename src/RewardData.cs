/*
 * Pairs an Items value with an integer number in public fields, with no validation.
 */
using UnityEngine;

public class RewardData
{
    public Items item;
    public int number;
}
