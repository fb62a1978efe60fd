/// <summary>
/// Pairs a string id with an array of TutorialAction entries.
/// </summary>
public class TutorialEntity
{
    public string id;

    public TutorialAction[] actions;
}
