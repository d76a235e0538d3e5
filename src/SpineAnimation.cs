using UnityEngine;
using Spine.Unity;

//for the animation names to show up on the Spine Skeleton Animation Component of Adventurers
public class SpineAnimation : PropertyAttribute
{
    public string startsWith = string.Empty;
    public string dataField = string.Empty;

    /// <summary>
    /// Same shape as SpineSkin; both settings are stored as given and default to empty.
    /// </summary>
    public SpineAnimation(string startsWith = "", string dataField = "")
    {
        this.startsWith = startsWith;
        this.dataField = dataField;
    }
}
