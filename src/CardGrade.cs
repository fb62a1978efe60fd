/// <summary>
/// A card's grade; fusing three cards gives the next one up, and Tin gives Bronze.
/// </summary>
public enum CardGrade
{
    Bronze,
    Silver,
    Gold,
    Iron,
    Tin,
    None
}
