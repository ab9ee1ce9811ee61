/// <summary>
/// Server reply codes.
/// </summary>
public class Code
{
    public const long _1000_OK = 1000;
}
