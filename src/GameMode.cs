/// <summary>
/// The values run in order from Tour = 0 to Write = 5.
/// </summary>
public enum GameMode
{
    Tour,
    Contest,
    Test,
    Pvp,
    Arena,
    Write,
}
