using UnityEngine;

//this script is used to store the cooldown of skills to deactivate when the cooldown's turn count is finished
[System.Serializable]
public struct SkillCooldown
{
    /// <summary>
    /// Keyed by a skillName string, unlike ItemCooldown, which uses an int id.
    /// </summary>
    public string skillName;
    public int nextAvailableTurn;
}
