/// <summary>
/// A chest's grade, in CardGrade's order: a chest's grade casts to the grade of its cards.
/// </summary>
public enum ChestGrade
{
    Bronze,
    Silver,
    Gold,
    Iron,
    Tin
}
