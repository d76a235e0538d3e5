/// <summary>
/// The values of NPCController.facing (and Adventurer.facing): 0 faces left, 1 faces right.
/// </summary>
public static class Movement
{
    public const int left = 0;
    public const int right = 1;
}
