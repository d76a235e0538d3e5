/// <summary>
/// Tells whether an entity is an adventurer or an enemy.
/// </summary>
public enum EntityType{
	adventurer,
	enemy
}
