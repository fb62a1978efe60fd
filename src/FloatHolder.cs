/// <summary>
/// Injector test value: a float wrapped in a class.
/// </summary>
public class FloatHolder
{
    public float value;

    public FloatHolder(float value)
    {
        this.value = value;
    }
}
