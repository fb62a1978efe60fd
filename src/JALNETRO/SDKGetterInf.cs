namespace JALNETRO
{
    /// <summary>
    /// The getter object handed to the Java account side at initAPI.
    /// </summary>
    public class SDKGetterInf
    {
    }
}
