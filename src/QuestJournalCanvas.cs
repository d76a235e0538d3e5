using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Quest journal panel: a button per journal quest, plus objectives and reward icons for the
/// selected quest.
/// </summary>
public class QuestJournalCanvas : MonoBehaviour
{

    static QuestJournalCanvas _instance;
    public Animator anim;
    public GameObject objectivesContainer;
    public GameObject questButtonContainer;
    public GameObject itemContainer;

    public Text questTitle;
    public Text questTip;
    public Text pesos;
    public Text xp;
    public Text crowns;
    public GameObject star1;
    public GameObject star2;
    public GameObject star3;
    public GameObject star4;
    public GameObject star5;
    public bool isOpen = false;

    public static QuestJournalCanvas Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<QuestJournalCanvas>();
            }

            return _instance;
        }
    }

    public void InitMenu()
    {
        //clear old Quest Buttons
        ClearQuestJournalButtons();

        int inc = 1;
        //initialize the quest menu with the quests in the journal

        List<Quest> allQuests = QuestManager.Instance.LoadAllQuestsForJournal();
        // Reset title, tip and stars first, so an empty quest list leaves no details from an
        // earlier quest.
        ClearOldObjectives();
        questTitle.text = string.Empty;
        questTip.text = string.Empty;
        star1.SetActive(false);
        star2.SetActive(false);
        star3.SetActive(false);
        star4.SetActive(false);
        star5.SetActive(false);
        foreach (Quest quest in allQuests)
        {
            //Load each running quest button
            GameObject temp = (GameObject)Instantiate(Resources.Load("ButtonQuestJournal"));
            // Setting transform.parent keeps the world scale, so the local scale is reset to 1
            // afterwards.
            temp.transform.parent = questButtonContainer.transform;
            temp.transform.localScale = new Vector3(1, 1, 1);
            ButtonQuestJournal newJournalButton = temp.GetComponent<ButtonQuestJournal>();
            newJournalButton.Init(quest.questTitle, inc, quest.questID);
            // Only the first button (inc == 1) keeps its selector arrow and is clicked; inc is the
            // 1-based list position.
            if (inc != 1)
            {
                newJournalButton.ToggleSelectorArrow(false);
            }
            else
            {
                newJournalButton.Clicked();
            }
            inc++;
        }
    }

    public void SetDisplayedQuest(Quest displayedQuest)
    {
        // The displayed quest's ID must exist in questDB. Its lists give the full required counts.
        Quest baseQuestInfo = QuestManager.Instance.questDB.Where(x => x.questID == displayedQuest.questID).FirstOrDefault();


        // Difficulty 3 shows stars 1 to 3; 0 or less shows none, above 5 shows all five.
        star1.SetActive(displayedQuest.questDifficulty >= 1 ? true : false);
        star2.SetActive(displayedQuest.questDifficulty >= 2 ? true : false);
        star3.SetActive(displayedQuest.questDifficulty >= 3 ? true : false);
        star4.SetActive(displayedQuest.questDifficulty >= 4 ? true : false);
        star5.SetActive(displayedQuest.questDifficulty >= 5 ? true : false);
        questTitle.text = displayedQuest.questTitle;
        questTip.text = displayedQuest.questTip;
        //Clear the old objectives
        ClearOldObjectives();

        //anytime the descrip source changes, need to cleanup old stuff
        Quest acceptedQuest = QuestManager.Instance.acceptedQuests
            .Where(x => x.questID == displayedQuest.questID)
            .FirstOrDefault();

        //Handle each item, check to make sure we havent already added this to the window
        List<int> itemsAdded = new List<int>();
        // Repeated IDs express quantity, so each distinct ID gets a single line.
        for (int inc = 0; inc < displayedQuest.requiredItems.Count; inc++)
        {
            if (itemsAdded.Contains(displayedQuest.requiredItems[inc]))
            {
                continue;
            }
            //create a new quest request display
            GameObject questLabel = (GameObject)Instantiate(Resources.Load("ObjectiveSummary"));
            //Set its parent as the transform of the objectivesContainer so its added to the right location
            questLabel.transform.parent = objectivesContainer.transform;
            questLabel.transform.localScale = new Vector3(1, 1, 1);

            Text collectText = questLabel.GetComponent<Text>();
            //lookup the item needed
            Item item = InventoryManager.Instance.itemsDB
                .Where(x => x.ID == displayedQuest.requiredItems[inc])
                .FirstOrDefault();

            //////  Handle progress tracking of each item if needed
            //For each item you have in the basic quest thats the same item as requested, store it
            //then iterate over the current quest and see whats defined
            int itemsRequiredBase = baseQuestInfo.requiredItems.Where(x => x == displayedQuest.requiredItems[inc]).Count();
            int itemsCollected = InventoryManager.Instance.itemsOwned.Where(x => x.ID == displayedQuest.requiredItems[inc]).Count();
            //cap at the required amount
            itemsCollected = Mathf.Clamp(itemsCollected, itemsCollected, itemsRequiredBase);
            collectText.text = "Collect " + item.name + " " + itemsCollected + "/" + itemsRequiredBase;
            // Same value as requiredItems[inc], since the item was looked up by that ID.
            itemsAdded.Add(item.ID);
        }


        //repeat for enemies
        List<int> enemiesAdded = new List<int>();
        for (int inc = 0; inc < displayedQuest.requiredEnemies.Count; inc++)
        {
            if (enemiesAdded.Contains(displayedQuest.requiredEnemies[inc]))
            {
                continue;
            }

            //create a new quest request display
            GameObject questLabel = (GameObject)Instantiate(Resources.Load("ObjectiveSummary"));
            questLabel.transform.parent = objectivesContainer.transform;
            questLabel.transform.localScale = new Vector3(1, 1, 1);

            Text killText = questLabel.GetComponent<Text>();

            //lookup the enemy needed
            EnemyIndex enemyIndex = EnemyManager.Instance.enemyIndex
                .Where(x => x.id == displayedQuest.requiredEnemies[inc])
                .FirstOrDefault();

            //////  Handle progress tracking of each item if needed
            //For each item you have in the basic quest thats the same item as requested, store it
            //then iterate over the current quest and see whats defined

            int killsRequiredModified = acceptedQuest.requiredEnemies
                .Where(x => x == enemyIndex.id)
                .Count();

            int killsRequiredBase = baseQuestInfo.requiredEnemies
                .Where(x => x == displayedQuest.requiredEnemies[inc])
                .Count();

            // If the base quest lists an enemy 3 times and the accepted quest still lists it once,
            // this shows 2/3.
            int killsDone = killsRequiredBase - killsRequiredModified;

            killText.text = "Defeat " + enemyIndex.enemyName + " " + killsDone + "/" + killsRequiredBase;
            enemiesAdded.Add(enemyIndex.id);

        }

        //maps
        List<string> mapsAdded = new List<string>();
        for (int inc = 0; inc < baseQuestInfo.requiredMapsCompleted.Count; inc++)
        {
            // Maps are tracked by their string form.
            if (mapsAdded.Contains(displayedQuest.requiredMapsCompleted[inc].ToString()))
            {
                continue;
            }

            int mapsRequiredBase = baseQuestInfo.requiredMapsCompleted
                .Where(x => x == displayedQuest.requiredMapsCompleted[inc])
                .Count();

            int mapsRequiredModified = acceptedQuest.requiredMapsCompleted
                .Where(x => x == baseQuestInfo.requiredMapsCompleted[inc])
                .Count();

            // If the base lists a map twice and the accepted quest still lists it twice, this
            // shows 0/2.
            int mapsDone = mapsRequiredBase - mapsRequiredModified;

            //create a new quest request display
            GameObject questLabel = (GameObject)Instantiate(Resources.Load("ObjectiveSummary"));
            //Set its parent as the transform of the objectivesContainer so its added to the right location
            questLabel.transform.parent = objectivesContainer.transform;
            questLabel.transform.localScale = new Vector3(1, 1, 1);

            Text completeText = questLabel.GetComponent<Text>();
            completeText.text = "Complete Battle Map: " + GameManager.Instance.formalMapName(displayedQuest.requiredMapsCompleted[inc]) + " " + mapsDone + "/" + mapsRequiredBase;
            mapsAdded.Add(displayedQuest.requiredMapsCompleted[inc].ToString());
        }
        //show icons for the rewarded items
        List<int> rewardedItemsAdded = new List<int>();
        //if we haven't already displayed icon for item
        for (int inc = 0; inc < displayedQuest.rewardedItems.Count; inc++)
        {
            // One icon per distinct reward ID.
            if (rewardedItemsAdded.Contains(displayedQuest.rewardedItems[inc]))
            {
                continue;
            }
            //create a new icon image
            GameObject itemIcon = (GameObject)Instantiate(Resources.Load("simpleItemIcon"));
            //Set its parent as the transform of the itemContainer so its added to the right location
            itemIcon.transform.parent = itemContainer.transform;


            Image iconImage = itemIcon.GetComponent<Image>();
            //add items to list so no more icons are created
            rewardedItemsAdded.Add(displayedQuest.rewardedItems[inc]);

        }

    }



    public void ClearOldObjectives()
    {
        // Destroy takes effect at the end of the frame, so the children are still present until
        // then. The reward icons go with the objectives.
        foreach (Transform child in objectivesContainer.transform)
        {
            Destroy(child.gameObject);
        }
        foreach (Transform child in itemContainer.transform)
        {
            Destroy(child.gameObject);
        }
    }

    public void ClearQuestJournalButtons()
    {
        // Matches tagged objects anywhere in the scene, not only under questButtonContainer;
        // inactive ones are not found.
        GameObject[] allQuestButtons = GameObject.FindGameObjectsWithTag("ButtonQuestJournal");
        foreach (GameObject a in allQuestButtons)
        {
            Destroy(a);
        }
    }

    public void toggleMenu()
    {
        // Flips the current state.
        toggleMenu(isOpen ? false : true);
    }

    public void toggleMenu(bool _isOpen)
    {
        // The list is rebuilt on every open call, even if the journal is already open.
        if (_isOpen) //Open Menu
        {
            InitMenu();
            AudioManager.Instance.playClip(AudioClip.click);
            MenuController.Instance.toggleMenu(false);
            AudioManager.Instance.playClip(AudioClip.slide);
            anim.CrossFade("QuestJournalFromRight", 0f);
        }

        else if (isOpen) //Close Menu
        {
            print("close quest journal menu");
            MenuController.Instance.toggleMenu(true);
            AudioManager.Instance.playClip(AudioClip.slide);
            ClearQuestJournalButtons();
            anim.CrossFade("QuestJournalClose", 0f);
        }

        // Set last so the branches above see the previous state.
        isOpen = _isOpen;
    }

}
