/// <summary>
/// Guide pages opened from the level info popup; local placeholders in this build.
/// </summary>
public static class GuideConst
{
    public const string GuideWikiKor = "http://127.0.0.1/guide/wiki/kr";
    public const string GuideWiki = "http://127.0.0.1/guide/wiki";
    public const string GuideCafeKor = "http://127.0.0.1/guide/cafe/kr";
}
