using UnityEngine;

//for the skin names to show up on the Spine Skeleton Animation Components of Adventurers
public class SpineSkin : PropertyAttribute
{
    public string startsWith = string.Empty;
    public string dataField = string.Empty;

    /// <summary>
    /// Both settings are stored as given and default to empty.
    /// </summary>
    public SpineSkin(string startsWith = "", string dataField = "")
    {
        this.startsWith = startsWith;
        this.dataField = dataField;
    }
}
