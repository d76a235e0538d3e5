/*
 * Decides on Start whether a map node stays visible. It checks unlock prerequisites against the
 * party's highest adventurer level, GameManager's completed-quest counter and its completed-battle
 * list, and deactivates the object when a check fails. It also hides the node's 'new' popup for
 * battles already seen and for every town.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class MapNodePreRequisite : MonoBehaviour
{

    public GameObject newPopUp;

	[Header("IGNORE THIS FOR TOWN NODES!")]
	public BattleMap thisBattleMap;

	[Header("Just leave adventurer level at zero if you dont want to use it")]
	public int prereqAdventurerLevel;
	public bool usePrereqMapComplete;
	public BattleMap prereqMapComplete;
	public bool usePrereqQuestComplete;
	public int prereqQuestComplete;
	public bool alwaysUnlocked;
    public bool isBattle = true;

    void Start()
    {
        if(PrereqsMet())
        {
            Debug.Log("Unlock this");
        }
        else
        {
            Debug.Log("Disable this");
            // Start carries on after this, so the popup logic below still runs for a deactivated
            // node.
            gameObject.SetActive(false);
        }

        //Disable showing a 'new' popup if this map is a battle and it's already been seen before
        if (isBattle)
        {
            if (GameManager.Instance.battleSeen.Contains(thisBattleMap))
            {
                newPopUp.SetActive(false);
            }
        }

        //Towns
        else
        {
            Debug.Log("TODO - set town to show new flag when unlocked");
            newPopUp.SetActive(false);
        }

    }

	public bool PrereqsMet()
	{
		if(alwaysUnlocked)
		{
			return true;
		}

		// This applies even when neither flag is set; a prerequisite of 0 passes whenever the
		// highest level is 0 or more.
		if (AdventurerManager.Instance.GetHighestAdventurerLevelInParty() < prereqAdventurerLevel)
		{
			return false;
		}

		if(usePrereqQuestComplete)
		{
			// Any number of matching counter entries above zero counts as completed.
			int num = GameManager.Instance.questCompleteCounter.Where(x => x.item == prereqQuestComplete).Count();
			if(num == 0)
			{
				Debug.Log("Map node - We were missing this quest:" + prereqQuestComplete);
				return false;
			}
		}

		if(usePrereqMapComplete)
		{
			if(!GameManager.Instance.battleCompletedCounter.Contains(prereqMapComplete))
			{
				return false;
			}
		}

        return true;
	}
}
