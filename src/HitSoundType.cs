/// <summary>
/// Lists six hit sound kinds, keyed by weapon or fist style.
/// </summary>
public enum HitSoundType
{
    sword,
    fist,
    squishyfist,
    shotgun,
    rod,
    pistol,
}
