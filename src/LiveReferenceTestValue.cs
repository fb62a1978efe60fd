/// <summary>
/// Injector test value for live reference delegation, set several times in a row by RunTests.
/// </summary>
public class LiveReferenceTestValue
{
    public string stringValue = "I am logged on every set of a live reference.";
}
