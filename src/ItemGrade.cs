using UnityEngine;

//sets the item grades
public enum ItemGrade
{
    /// <summary>
    /// Ordered ordinary to veryrare, so a higher number means a rarer grade.
    /// </summary>
    ordinary,
    rare,
    veryrare
}
