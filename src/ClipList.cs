/// <summary>
/// Indices of the effect sounds among SoundManager's children; 0 is the click.
/// </summary>
public static class ClipList
{
    public const int Bad_Beep = 1;
}
