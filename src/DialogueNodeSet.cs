using System.Collections.Generic;
using UnityEngine;

//this script is for creating a set of DialogueNodes (all known dialogues)
[System.Serializable]
public struct DialogueNodeSet
{
    public List<DialogueNode> dialogueNodes;
}
