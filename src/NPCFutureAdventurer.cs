using UnityEngine;

public class NPCFutureAdventurer : MonoBehaviour
{
    public AdventurerType at;

    // Start is called before the first frame update
    void Start()
    {
        //Turn off button if this advanturer isnt unlocked yet

        bool unlocked = !AdventurerManager.Instance.IsAdventurerLocked(at);
        // Stays active only when at is unlocked (IsAdventurerLocked returns false); otherwise it
        // is deactivated.
        if(!unlocked)
        {
            Debug.Log("Turn off NPC");
            gameObject.SetActive(false);
        }
    }

}
