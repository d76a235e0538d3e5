/*
 * Calls npc.OnClick when an Adventurer-tagged collider enters this trigger and the npc's title is
 * absent from NPCsMet.
 */
using UnityEngine;

public class ForceTalk : MonoBehaviour {

    public NPC npc;

    void OnTriggerEnter2D(Collider2D other)
    {
        if(other.gameObject.tag == "Adventurer")
        {
            if(!NPCManager.Instance.NPCsMet.Contains(npc.title))
            {
                npc.OnClick();
            }
        }
    }
}
