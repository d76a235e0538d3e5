using UnityEngine;
using System;
//this script is used to identify the types of amity (hostile or neutral or friendly)
[Serializable]
public enum amityLevel
{
    /// <summary>
    /// Ordered triggered to friendly, so a higher number means a friendlier level.
    /// </summary>
    triggered,
    neutral,
    friendly
}
