/// <summary>
/// One item a server answer (a CD key) rewards.
/// </summary>
public class GRewardItem
{
    public int id;
    public int count;
}
