/// <summary>
/// Two game modes with fixed values: Classic 0, Challenge 1.
/// </summary>
public enum GameType
{
    Classic = 0,
    Challenge = 1
}
