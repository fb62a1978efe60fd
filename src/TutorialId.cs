/// <summary>
/// Declares two constant tutorial id strings, Tutorial_1 and Tutorial_2.
/// </summary>
public class TutorialId
{
    public const string ID_1="Tutorial_1";

    public const string ID_2="Tutorial_2";
}
