/// <summary>
/// Enum with two members, Sound and Music, whose values are 0 and 1.
/// </summary>
public enum SliderVibor
{
    Sound,
    Music
}
