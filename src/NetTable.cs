/// <summary>
/// Holds success as 1000, the same number as Code._1000_OK.
/// </summary>
public class NetTable
{
    public enum ResultInfo
    {
        success = 1000,
    }
}
