using UnityEngine;

//this script is used to identify the types of weather in day and night (and storms)
public enum WeatherType
{
    /// <summary>
    /// The storm variants are separate members, so day and daystorm are different values.
    /// </summary>
    day, night, daystorm, nightstorm
}
