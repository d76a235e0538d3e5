/// <summary>
/// Four death effect kinds: red juice, black feather, male scream and female scream.
/// </summary>
public enum DeathType
{
    redjuice,
    blackfeather,
    malescream,
    femalescream

}
