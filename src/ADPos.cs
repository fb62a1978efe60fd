/// <summary>
/// Where an ad or video is shown; videos have negative positions.
/// </summary>
public enum ADPos
{
    Video_MainHomeGem = -3,
    Video_StoreChest = -2,
    Video_Gift = -1
}
