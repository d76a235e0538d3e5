/// <summary>
/// Tells whether a target is an enemy or an adventurer.
/// </summary>
public enum TargetType{
	enemy,
	adventurer
}
