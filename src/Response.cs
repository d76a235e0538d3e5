using UnityEngine;

//this script is for a player response to a dialogue
[System.Serializable]
public struct Response
{
    [TextArea]
    public string message;
    /// <summary>
    /// This is signed: negative lowers amity, positive raises it, and zero leaves it as is.
    /// </summary>
    [Tooltip("How much does this add or subtract from amity")]
    public int amityChange;
    [Tooltip("Does this kill the conversation?")]
    public bool isFinal;
    [Tooltip("Which dialogue plays next")]
    public int nextNodeID;
}
