/// <summary>
/// Fish grades as stored in TB_FISH_GRADE.grade (7 is the seven-star grade).
/// </summary>
public static class eFishRareType
{
    public const int D = 1;
    public const int C = 2;
    public const int B = 3;
    public const int A = 4;
    public const int S = 5;
    public const int SS = 6;
    public const int SSS = 7;
}
