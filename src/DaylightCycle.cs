/// <summary>
/// Two directions of the daylight cycle: growing lighter or growing darker.
/// </summary>
public enum DaylightCycle
{
    LIGHTENING,
    DARKENING
}
