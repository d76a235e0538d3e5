/*
 * Runs NPC conversations as a chain of speech bubbles. StartDialogue checks range, freezes the NPC
 * and opens the dialogue canvas after a greeting; quest dialogue then walks a quest's starting or
 * completed conversation node by node. Each bubble comes from the SpeechBubble coroutine, which
 * locks input, waits for a left click, runs ProcessQuests and then calls the step it was given:
 * InitResponses to list reply buttons, or ContinueQuestsDialogue to apply the node's effects
 * through GiveReceive and move on. Fields such as currentQuestID, currentNode,
 * isQuestCompleteDialogue and currentNPCInformation carry state between these steps, so they must
 * be set before a bubble opens.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

using UnityEngine;

public class NPCManager : MonoBehaviour {
    /// <summary>
    /// Cached scene instance behind the Instance property.
    /// </summary>
    private static NPCManager _instance;

    /// <summary>
    /// Chooses the conversation used by every quest method: true reads completedConversation, false
    /// reads startingConversation.
    /// </summary>
    public bool isQuestCompleteDialogue;
    public bool isTalking;
    /// <summary>
    /// Compared against the 2D distance between the lead adventurer and the NPC in StartDialogue;
    /// anything farther cancels the dialogue.
    /// </summary>
    public float NPCDialogueDistance;
    public float NPCShowHideDistance;

    /// <summary>
    /// Set by GetGreeting and GetQuestDialogue from the NPCInformation list, then read by
    /// InitDialogueCanvas and GetActiveQuestGreeting, so a greeting or quest line must run before
    /// those use it.
    /// </summary>
    public NPCInformation currentNPCInformation;

    /// <summary>
    /// Only one bubble exists at a time; SpeechBubble destroys the previous one before creating the
    /// next.
    /// </summary>
    public GameObject currentSpeechBubble;
    /// <summary>
    /// Added to the NPC's SpeechBubbleLocation when the bubble is placed.
    /// </summary>
    public float currentNPCSpeechBubbleOffsetX;
    public float currentNPCSpeechBubbleOffsetY;

    public NPC currentNPC;
    public NPCController npcController;
    public NPCDialogueCanvas activeNPCDialogueCanvas;

    /// <summary>
    /// Shown on the quest redeemed pop-up; set when a dialogue node pays pesos or XP, cleared when
    /// a quest dialogue starts.
    /// </summary>
    [Header("Latest Reward")]
    public float currentRewardPesos;
    /// <summary>
    /// Shown on the quest redeemed pop-up with pesos and XP; GiveReceive does not assign it.
    /// </summary>
    public float currentRewardCrowns;
    public float currentRewardXP;


    [Header("DIALOGUE REFERENCES")]
    public int currentNode;
    public int currentQuestID;
    /// <summary>
    /// Set by the message getters when the shown node has responses; SpeechBubble reads it to
    /// choose the yellow bubble style.
    /// </summary>
    public bool currentMessageResponseRequired;
    /// <summary>
    /// Written by CheckQuestStatus with the list index of the matching accepted quest.
    /// </summary>
    private int activeQuestIndex;

    /// <summary>
    /// Per-NPC data matched by NPCname against an NPC's title; holds amity, greetings and
    /// profession.
    /// </summary>
    public List<NPCInformation> NPCInformation = new List<NPCInformation>();
    /// <summary>
    /// Titles of NPCs the player has started a dialogue with, each stored once.
    /// </summary>
    public List<string> NPCsMet = new List<string>();    

	/// <summary>
	/// Lazily looks up the manager in the scene on first access and caches it; returns null if the
	/// scene has none.
	/// </summary>
	public static NPCManager Instance
    {
        get
        {
            if (_instance == null)
            {
                // FindObjectOfType searches the scene, so after the first success the cached
                // reference is reused.
                _instance = FindObjectOfType<NPCManager>();
            }
            return _instance;
        }
    }

    //Initial Dialoge Methods
    public void StartDialogue(NPC NPC)
    {
        //In case starting a dialogue
        if (!NPCsMet.Contains(NPC.title))
            NPCsMet.Add(NPC.title);                        

        // --- CHECK FOR IF THE DISTANCE IS RIGHT ---      
        Adventurer leadPlayer = GameManager.Instance.GetLeadAdventurer();
        // Only x and y are compared, so depth differences between the adventurer and the NPC do
        // not affect range.
        Vector2 lead       = new Vector2(leadPlayer.gameObject.transform.position.x, leadPlayer.gameObject.transform.position.y);
        Vector2 dialoguePoint   = new Vector2(NPC.gameObject.transform.position.x, NPC.gameObject.transform.position.y);
        float distance          = Vector2.Distance(lead, dialoguePoint);

        // Out of range: the talk flag is cleared and quest notifications come back, and none of
        // the setup below runs.
        if (distance > NPCDialogueDistance)
        {
            isTalking = false;
            EventManager.Instance.CallShowQuestNotifications();
            return;
        }

        //allow player to hide the canvas                
        isTalking = true;
        EventManager.Instance.CallHideQuestNotifications();
        

        // Clears leftover dialogue canvases by tag before a new one is created by
        // InitDialogueCanvas at the end of the greeting.
        DestroyAllDialogueMenus();
        ClearDialogueRefs();
        // Hides the adventurers and the main menu while talking; CloseDialogueCanvas reverses
        // both.
        EventManager.Instance.CallHideAdventurers(false);
        MenuController.Instance.toggleMenu(false);

        // --- Update our NPC OBject ---
        this.currentNPC = NPC;
        this.npcController = null;
        // The controller is looked up on the NPC's parents; static NPCs without one skip the
        // animation and movement changes below.
        this.npcController = NPC.GetComponentInParent<NPCController>();

        // --- Edit speech bubble Location ---
        if (this.npcController)
        {
            // Forces idle and stops movement so the NPC stays in place under its speech bubble
            // until CloseDialogueCanvas re-enables movement.
            this.npcController.setAnimation(Animation.idle, true);
            this.npcController.allowMovement = false;

            // Both facings give a 0.5 vertical offset; the horizontal offset keeps whatever value
            // it already had when a controller exists.
            if (this.npcController.facing == Movement.left)
            {
                this.currentNPCSpeechBubbleOffsetY = 0.5f;
            }

            if(this.npcController.facing == Movement.right)
            {
                this.currentNPCSpeechBubbleOffsetY = 0.5f;
                Debug.Log("This npc facing Right");
            }
        }
        else
        {
            // Without a controller the bubble sits exactly at the NPC's SpeechBubbleLocation.
            this.currentNPCSpeechBubbleOffsetX = 0.0f;
            this.currentNPCSpeechBubbleOffsetY = 0.0f;
        }

        //Activate Camera Zoom
        CameraManager.Instance.callNPCCameraZoomIn(NPC.gameObject, 5.0f);

        // Shows the greeting bubble first; only after the click does InitDialogueCanvas build the
        // dialogue canvas, which relies on currentNPCInformation set by GetGreeting.
        StartCoroutine(SpeechBubble(InitDialogueCanvas, true, false, false, false));
    }

    private void ClearDialogueRefs()
    {
        Debug.Log("Clear Dialogue Refs");
        // Resets the conversation to its first node so a new dialogue never resumes where an
        // earlier one stopped.
        currentNode = 0;
    }

    void DestroyAllDialogueMenus()
    {
        // Finds every object tagged NPCDialogueCanvas, so any canvas left by an earlier dialogue
        // is removed.
        GameObject[] menuElements = GameObject.FindGameObjectsWithTag("NPCDialogueCanvas");
        foreach (GameObject g in menuElements)
        {
            GameObject.Destroy(g);
        }
    }
    
    //Quests Dialogue Methods
    public void StartQuestsDialogue(int questID, bool isStartQuest, bool isQuestComplete)
    {
        Debug.Log("Start Quest Dialogue");
        // Starts the quest conversation at node 0 and clears last pesos and XP rewards; crowns are
        // not cleared here.
        this.isQuestCompleteDialogue = isQuestComplete;
        currentNode = 0;
        this.currentQuestID = questID;
        currentRewardPesos = 0.0f;
        currentRewardXP = 0.0f;
        // Quest is looked up by ID in the quest database, the source of the conversation text.
        Quest thisQuest = QuestManager.Instance.questDB.Where(x => x.questID == this.currentQuestID).FirstOrDefault();

        if (isQuestCompleteDialogue)
        {
            // If node 0 has responses, the reply buttons follow the bubble; otherwise the click
            // goes straight to ContinueQuestsDialogue to apply node 0 and advance.
            if (thisQuest.completedConversation[0].responses.Count > 0)
                StartCoroutine(SpeechBubble(InitResponses, false, isStartQuest, false, false));
            else
                StartCoroutine(SpeechBubble(ContinueQuestsDialogue, false, isStartQuest, false, false));
        }
        else
        {
            if (thisQuest.startingConversation[0].responses.Count > 0)
                StartCoroutine(SpeechBubble(InitResponses, false, isStartQuest, false, false));
            else
                StartCoroutine(SpeechBubble(ContinueQuestsDialogue, false, isStartQuest, false, false));
        }
    }

    /// <summary>
    /// Shows one during-quest line for the given quest; SpeechBubble marks it final, so it ends the
    /// dialogue after the click instead of calling InitDialogueCanvas.
    /// </summary>
    public void MidQuestGreeting(int questID)
    {
        currentQuestID = questID;
        StartCoroutine(SpeechBubble(InitDialogueCanvas, false, false, false, true));
    }

    /// <summary>
    /// Runs after a bubble with no responses: applies the current node's rewards and costs, handles
    /// quest completion, then ends or opens the next node.
    /// </summary>
    public void ContinueQuestsDialogue()
    {
        Quest thisQuest = QuestManager.Instance.questDB.Where(x => x.questID == this.currentQuestID).FirstOrDefault();        
         
        // Effects are applied for currentNode before it changes, so each node's gifts, takes and
        // payouts run once per visit.
        GiveReceive(thisQuest);
        
        if (!isQuestCompleteDialogue)
        {
            // In the starting conversation a completion flag only bumps the completion counter;
            // the quest stays in the accepted list.
            if (thisQuest.startingConversation[this.currentNode].triggersQuestComplete)
            { GameManager.Instance.incQuestCompleteCounter(currentQuestID); }

            if (thisQuest.startingConversation[this.currentNode].isFinal)
            { EndDialogue(); }
            else
            {
                // Calls the int overload, which moves currentNode and opens the next bubble.
                ContinueQuestsDialogue(thisQuest.startingConversation[this.currentNode].nextNodeID);
            }
        }
        else
        {
            if (thisQuest.completedConversation[this.currentNode].triggersQuestComplete)
            {
                // Marks the accepted copy Completed, finds its index (the last match, or 0 if
                // none), and moves it to the end of the accepted list.
                Quest currentQuest = QuestManager.Instance.acceptedQuests.Where(x => x.questID == this.currentQuestID).FirstOrDefault();
                 currentQuest.questStatus = QuestStatus.Completed;
                int indx = 0;
                for (int index = 0; index < QuestManager.Instance.acceptedQuests.Count; index++)
                {
                    if (QuestManager.Instance.acceptedQuests[index].questID == this.currentQuestID)
                    {
                        indx = index;
                    }
                }
                QuestManager.Instance.acceptedQuests.RemoveAt(indx);
                QuestManager.Instance.acceptedQuests.Add(currentQuest);
                GameManager.Instance.incQuestCompleteCounter(currentQuestID);
                // The pop-up reads the rewards recorded on the accepted quest by GiveReceive and
                // then removes that quest from acceptedQuests.
                QuestCompletePopUp();                
            }

            if (thisQuest.completedConversation[this.currentNode].isFinal)
            { EndDialogue();}
            else
            {                
                ContinueQuestsDialogue(thisQuest.completedConversation[this.currentNode].nextNodeID);
            }            
        }
    }

    /// <summary>
    /// Moves to nodeID and shows its bubble; a node with responses is followed by reply buttons,
    /// one without by another ContinueQuestsDialogue once clicked.
    /// </summary>
    public void ContinueQuestsDialogue(int nodeID)
    {
        Quest thisQuest = QuestManager.Instance.questDB.Where(x => x.questID == this.currentQuestID).FirstOrDefault();

        this.currentNode = nodeID;        

        if (!isQuestCompleteDialogue)
        {
            if (thisQuest.startingConversation[this.currentNode].responses.Count > 0)
            {
                // Passes isQuest as true, so every later node shows quest text whatever
                // isStartQuest was at the start.
                StartCoroutine(SpeechBubble(InitResponses, false, true, false, false));
            }
            else
            {
                StartCoroutine(SpeechBubble(ContinueQuestsDialogue, false, true, false, false));
            }
        }
        else
        {
            if (thisQuest.completedConversation[this.currentNode].responses.Count > 0)
            {
                StartCoroutine(SpeechBubble(InitResponses, false, true, false, false));
            }
            else
            { 
                StartCoroutine(SpeechBubble(ContinueQuestsDialogue, false, true, false, false)); 
            }
        }

    }
    
    /// <summary>
    /// Marks the accepted quest Completed and shows the reward pop-up unless the quest is
    /// DialogueOnly; in both cases the quest is removed from acceptedQuests at the end.
    /// </summary>
    public void QuestCompletePopUp()
    { 
        Quest thisQuest = QuestManager.Instance.acceptedQuests.Where(x => x.questID == this.currentQuestID).FirstOrDefault();
        thisQuest.questStatus = QuestStatus.Completed;
        if (thisQuest.questType != QuestType.DialogueOnly)
        {
            AudioManager.Instance.playClip(AudioClip.questredeemed);

            GameObject canvas = (GameObject)GameObject.Instantiate(Resources.Load("QuestRedeemedCanvas"));
            QuestRedeemedCanvas canvasScript = canvas.GetComponent<QuestRedeemedCanvas>();

            // These fields hold amounts from the latest paying nodes, not totals for the whole
            // quest.
            canvasScript.pesos.text = currentRewardPesos + "";
            canvasScript.xp.text = currentRewardXP + "";
            canvasScript.crowns.text = currentRewardCrowns + "";

            // Tracks IDs already shown so each distinct reward gets one icon with a count; e.g.
            // rewardedItems [5, 5, 9] gives an icon for 5 with qty 2 and one for 9 with qty 1.
            List<int> instantiateList = new List<int>();
            for (int inc = 0; inc < thisQuest.rewardedItems.Count; inc++)
            {
                //check if we already have one instance in the generated list
                if (!instantiateList.Contains(thisQuest.rewardedItems[inc]))
                {
                    Debug.Log("Item.basic");
                    // Counts every occurrence of this ID in the list; inc stays at the first
                    // occurrence, which CreateIcon uses to look up the item.
                    int qty = thisQuest.rewardedItems.Where(x => x == thisQuest.rewardedItems[inc]).Count();
                    CreateIcon(thisQuest, canvasScript, inc, qty, ItemType.basic);
                }

                //add it to the list so we don't instantiate again
                instantiateList.Add(thisQuest.rewardedItems[inc]);
                
            }
            // Cleared between categories so an ID shared by an item and a weapon still gets one
            // icon in each.
            instantiateList.Clear();

            for (int inc = 0; inc < thisQuest.rewardedEquipment.Count; inc++)
            {
                //check if we already have one instance in the generated list
                if (!instantiateList.Contains(thisQuest.rewardedEquipment[inc]))
                {
                    int qty = thisQuest.rewardedEquipment.Where(x => x == thisQuest.rewardedEquipment[inc]).Count();
                    CreateIcon(thisQuest, canvasScript, inc, qty, ItemType.equipment);
                }

                //add it to the list so we don't instantiate again
                instantiateList.Add(thisQuest.rewardedEquipment[inc]);                
            }
            instantiateList.Clear();

            for (int inc = 0; inc < thisQuest.rewardedWeapons.Count; inc++)
            {
                //check if we already have one instance in the generated list
                if (!instantiateList.Contains(thisQuest.rewardedWeapons[inc]))
                {
                    int qty = thisQuest.rewardedWeapons.Where(x => x == thisQuest.rewardedWeapons[inc]).Count();
                    CreateIcon(thisQuest, canvasScript, inc, qty, ItemType.weapon);
                }

                //add it to the list so we don't instantiate again
                instantiateList.Add(thisQuest.rewardedWeapons[inc]);                
            }
            // Particle effect spawns at the lead adventurer's position.
            GameObject partigo = (GameObject)GameObject.Instantiate(Resources.Load("FeathersParticles"));
            partigo.transform.position = GameManager.Instance.GetLeadAdventurer().transform.position;
        }

        QuestManager.Instance.acceptedQuests.Remove(thisQuest);
    }

    /// <summary>
    /// Builds one reward icon under the pop-up's itemContainer, using the ID at index inc of the
    /// quest's reward list for itemType.
    /// </summary>
    private void CreateIcon(Quest _quest, QuestRedeemedCanvas questRedeemedScript, int inc, int quantity, ItemType itemType)
    {
        GameObject iconGO = (GameObject)GameObject.Instantiate(Resources.Load("smallSimpleItemIcon"));

        iconGO.transform.parent = questRedeemedScript.itemContainer.transform;
        
        SimpleItemIcon sim = iconGO.GetComponent<SimpleItemIcon>();
        // The icon is only a display, so it holds no slot type.
        sim.occupiedItemType = ItemType.None;
        sim.qty.text = quantity.ToString();

        // Weapon and equipment each read their own database; any other type reads the basic items
        // database.
        if (itemType == ItemType.weapon)
        {
            Weapon searchedWeapon = InventoryManager.Instance.weaponsDB.Where(x => x.ID == _quest.rewardedWeapons[inc]).FirstOrDefault();
            sim.icon.sprite = Resources.Load<Sprite>(searchedWeapon.icon);
        }
        else
        if (itemType == ItemType.equipment)
        {
            Equipment searchedEquipment = InventoryManager.Instance.equipmentsDB.Where(x => x.ID == _quest.rewardedEquipment[inc]).FirstOrDefault();
            sim.icon.sprite = Resources.Load<Sprite>(searchedEquipment.icon);
        }
        else
        {
            Item searched = InventoryManager.Instance.itemsDB.Where(x => x.ID == _quest.rewardedItems[inc]).FirstOrDefault();
            sim.icon.sprite = Resources.Load<Sprite>(searched.icon);
        }

    }

    /// <summary>
    /// Applies the current node's side effects: unlocks, random gifts, pesos, takes, pesos from
    /// player and XP. Rewards are recorded on the accepted quest, and the drop canvas is called
    /// with what was given.
    /// </summary>
    public void GiveReceive(Quest thisQuest)
    {
        Debug.Log("Check if we give/receive anything");
        // thisQuest, from the database, supplies the conversation; _quest is the accepted copy
        // that records rewards for the pop-up.
        Quest _quest = QuestManager.Instance.acceptedQuests.Where(x => x.questID == this.currentQuestID).FirstOrDefault();

        List<DialogueNode> conversation = new List<DialogueNode>();
        List<ItemDrop> itemsDroppedFromNPC = new List<ItemDrop>();
        List<ItemDrop> weaponsDroppedFromNPC = new List<ItemDrop>();
        List<ItemDrop> equipmentDroppedFromNPC = new List<ItemDrop>();
        

        float pesosDropped = 0.0f;
        float xpDropped = 0.0f;

        float pesosDroppedToPlayer = 0.0f;
        float xpDroppedToPlayer = 0.0f;
                
        if (!isQuestCompleteDialogue)
            conversation = thisQuest.startingConversation;
        else
            conversation = thisQuest.completedConversation;


        //Check if anything triggers a fight
        if (conversation[currentNode].triggersFight)
        {
            // A fight flag only logs here.
            Debug.Log("Fight");
        }

        //Check if we should unlock an adventurer
        if (conversation[currentNode].triggersUnlockAdventurer)
        {
            // Unlock runs after a 3 second delay.
            GameManager.Instance.CallUnlockAdventurerDelayed(conversation[currentNode].adventurerUnlocked, false, 3.0f);
        }

        //Check if we are giving any items
        if (conversation[currentNode].triggersGiftToPlayer)
        {
            Debug.Log("Gifts to player");

            if (conversation[currentNode].itemsToPlayer.Count > 0)
            {

                for (int inc = 0; inc < conversation[currentNode].itemsToPlayer.Count; inc++)
                {                    
                    // Each gift is rolled on its own; Random.Range gives a value from 0 to 1, so
                    // chances 0.25 drops about a quarter of the time and chances 0 never drops.
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < conversation[currentNode].itemsToPlayer[inc].chances)
                    {
                        Debug.Log("Drop the item:" + conversation[currentNode].itemsToPlayer[inc].ID );
                        // The ID is added once per successful roll, so duplicates build the qty
                        // shown on the reward pop-up.
                        _quest.rewardedItems.Add(conversation[currentNode].itemsToPlayer[inc].ID);
                        itemsDroppedFromNPC.Add(conversation[currentNode].itemsToPlayer[inc]);

                        //Search if we have the item in the db first
                        Item itemGot = InventoryManager.Instance.itemsDB.Where(x => x.ID == conversation[currentNode].itemsToPlayer[inc].ID).FirstOrDefault();
                        // The item is looked up by ID in the items database before it is added to
                        // the inventory.
                        InventoryManager.Instance.addItem(itemGot, true);
                    }
                    else
                    {
                        Debug.Log("Tried to drop but didn't get the item");
                    }

                }
            }

            //Equipment
            if (conversation[currentNode].equipmentToPlayer.Count > 0)
            {

                for (int inc = 0; inc < conversation[currentNode].equipmentToPlayer.Count; inc++)
                {
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < conversation[currentNode].equipmentToPlayer[inc].chances)
                    {
                        Debug.Log("Drop the equipment:" + conversation[currentNode].equipmentToPlayer[inc].ID);
                        // Equipment follows the same per-entry roll as items and is recorded in
                        // rewardedEquipment for the pop-up.
                        _quest.rewardedEquipment.Add(conversation[currentNode].equipmentToPlayer[inc].ID);
                        equipmentDroppedFromNPC.Add(conversation[currentNode].equipmentToPlayer[inc]);
                        
                        //Search if we have the item in the db first
                        Equipment equip = InventoryManager.Instance.equipmentsDB.Where(x => x.ID == conversation[currentNode].equipmentToPlayer[inc].ID).FirstOrDefault();
                        InventoryManager.Instance.addItem(equip, true);
                    }
                    else
                    {
                        Debug.Log("Tried to drop but didn't get the equipment");
                    }

                }
            }            

            //Weapon
            if(conversation[currentNode].weaponsToPlayer.Count > 0)
            {
                for (int inc = 0; inc < conversation[currentNode].weaponsToPlayer.Count; inc++)
                {
                    if (UnityEngine.Random.Range(0.0f, 1.0f) < conversation[currentNode].weaponsToPlayer[inc].chances)
                    {
                        Debug.Log("Drop the weapon:" + conversation[currentNode].weaponsToPlayer[inc].ID);
                        // Weapons follow the same per-entry roll and are recorded in
                        // rewardedWeapons.
                        _quest.rewardedWeapons.Add(conversation[currentNode].weaponsToPlayer[inc].ID);
                        weaponsDroppedFromNPC.Add(conversation[currentNode].weaponsToPlayer[inc]);                        
                        //Search if we have the item in the db first
                        Weapon weapon = InventoryManager.Instance.weaponsDB.Where(x => x.ID == conversation[currentNode].weaponsToPlayer[inc].ID).FirstOrDefault();
                        InventoryManager.Instance.addItem(weapon, true);                        
                    }
                    else
                    {
                        Debug.Log("Tried to drop but didn't get the weapon");
                    }
                }                
            }
        }

        if (conversation[currentNode].triggersPesosToPlayer)
        {
            // Assignment, not addition: rewardedPesos holds only the amount of the last node that
            // paid pesos. The int cast drops the fraction, so 12.9 becomes 12. currentRewardPesos
            // is cleared when a quest dialogue starts.
            currentRewardPesos = pesosDroppedToPlayer = conversation[currentNode].pesosToPlayer;
            // Both pesos arguments to the drop canvas get the same node value.
            pesosDropped = conversation[currentNode].pesosToPlayer;
            _quest.rewardedPesos = (int) pesosDroppedToPlayer;            
            Debug.Log("Check for peos");
        }

        //Check if we are taking any items
        if (conversation[currentNode].triggersTakeItemFromPlayer)
        {
            Debug.Log("Take Item from player");
            // Every listed weapon, equipment and item ID is passed to RemoveItem; no chance roll
            // applies to takes.
            if(conversation[currentNode].weaponsFromPlayer.Count() > 0)
            {
                Debug.Log("Loop through and take all the weapons");
                for (int inc = 0; inc < conversation[currentNode].weaponsFromPlayer.Count(); inc++)
                {
                    InventoryManager.Instance.RemoveItem(ItemType.weapon, conversation[currentNode].weaponsFromPlayer[inc]);
                }
            }

            if (conversation[currentNode].equipmentFromPlayer.Count() > 0)
            {
                Debug.Log("Loop through and take all the equipments");
                for (int inc = 0; inc < conversation[currentNode].equipmentFromPlayer.Count(); inc++)
                {
                    InventoryManager.Instance.RemoveItem(ItemType.equipment, conversation[currentNode].equipmentFromPlayer[inc]);
                }
            }

            if (conversation[currentNode].itemsFromPlayer.Count() > 0)
            {
                Debug.Log("Loop through and take all the items");
                for (int inc = 0; inc < conversation[currentNode].itemsFromPlayer.Count(); inc++)
                {
                    InventoryManager.Instance.RemoveItem(ItemType.basic, conversation[currentNode].itemsFromPlayer[inc]);
                }
            }
        }

        if (conversation[currentNode].triggersPesosFromPlayer)
        {
            // pesosFromPlayer is passed unchanged to incPesos, so the sign stored on the node
            // decides the effect.
            GameManager.Instance.incPesos(conversation[currentNode].pesosFromPlayer);
        }

        //Check if we are paying with some crowns
        if (conversation[currentNode].triggersCrownsToPlayer)
        {
            Debug.Log("Give Crowns Not Implemented yet");
        }

        if (conversation[currentNode].triggersXPToPlayer)
        {
            // Fades the adventurer canvas in over 1 second and starts the fade-out 4 seconds
            // later; Invoke finds the method by its name string, so renaming it breaks the
            // fade-out.
            StartCoroutine(AdventurerCanvasFadeIn(1.0f));
            Invoke("CallAdventurerCanvasFadeOut", 4.0f);
            currentRewardXP = xpDroppedToPlayer = conversation[currentNode].xpToPlayer;
            xpDropped = conversation[currentNode].xpToPlayer;
            // Same as pesos: XP holds the last paying node's amount, truncated to an int.
            _quest.rewardedXP = (int) xpDroppedToPlayer;            
        }

        //Call ItempDropCanvas
        ItemDropCanvas.Instance.DropItemsPesosXP(itemsDroppedFromNPC,
                                                    weaponsDroppedFromNPC, 
                                                    equipmentDroppedFromNPC, 
                                                    pesosDropped, 
                                                    pesosDroppedToPlayer, 
                                                    xpDropped, 
                                                    xpDroppedToPlayer);
    }
        
    /// <summary>
    /// Raises the canvas alpha from 0 toward 1 over inTime seconds; t grows by deltaTime/inTime
    /// each frame, so at 60 fps with inTime 1 it takes about 60 frames.
    /// </summary>
    IEnumerator AdventurerCanvasFadeIn(float inTime)
    {
        float t = 0.0f;

        while (t < 1.0f)
        {
            AdventurerCanvas.Instance.cg.alpha = Mathf.Lerp(0.0f, 1.0f, t);
            yield return null;
            t += Time.deltaTime / inTime;
        }
    }

    public void CallAdventurerCanvasFadeOut()
    { StartCoroutine(AdventurerCanvasFadeOut(1.0f)); }

    /// <summary>
    /// Mirrors the fade-in with 1 - t, taking the alpha from 1 toward 0 over outTime seconds.
    /// </summary>
    IEnumerator AdventurerCanvasFadeOut(float outTime)
    {
        float t = 0.0f;

        while(t<1.0f)
        {
            float newT = 1.0f - t;
            AdventurerCanvas.Instance.cg.alpha = Mathf.Lerp(0.0f, 1.0f, newT);
            yield return null;
            t += Time.deltaTime / outTime;
        }
    }

    //Helmper Methods
    public void EndDialogue()
    {
        // Needs the canvas from InitDialogueCanvas and a live bubble.
        this.activeNPCDialogueCanvas.Leave();
        this.currentSpeechBubble.SetActive(false);
    }

    /// <summary>
    /// Shows one bubble, waits for a click, then runs ProcessQuests and either ends the dialogue or
    /// calls followingMethod. The first true flag in the order greeting, quest, conversation-only,
    /// during-quest decides the text.
    /// </summary>
    IEnumerator SpeechBubble(System.Action followingMethod, bool isGreeting, bool isQuest, bool isConversationOnly, bool isDuringQuest)
    {

        //Destroy any existing speech bubble
        if (currentSpeechBubble)
        { Destroy(currentSpeechBubble); }

        // The prefab's scale is multiplied by the NPC's customSpeechBubbleSize; a scale of 1 with
        // a size of 1.5 becomes 1.5.
        currentSpeechBubble = (GameObject)GameObject.Instantiate(Resources.Load("SpeechBubb"));
        RectTransform currentSpeechBubbleRect = currentSpeechBubble.GetComponent<RectTransform>();
        currentSpeechBubbleRect.localScale = new Vector3(currentSpeechBubbleRect.localScale.x * currentNPC.customSpeechBubbleSize, currentSpeechBubbleRect.localScale.y * currentNPC.customSpeechBubbleSize, currentSpeechBubbleRect.localScale.z * currentNPC.customSpeechBubbleSize);

        SpeechBubble speechbubbleText = currentSpeechBubble.GetComponent<SpeechBubble>();
        bool isFinal = false;

        if (isGreeting)
        {
            // GetGreeting also sets currentNPCInformation, which the canvas header needs when
            // InitDialogueCanvas follows.
            speechbubbleText.message.text = GetGreeting(this.currentNPC.title);
            //it is a greeting so no response required
            speechbubbleText.SetResponseType(false);
        }
        else if (isQuest)
        {
            speechbubbleText.message.text = GetQuestDialogue();
        }
        else if (isConversationOnly)
        {
        }else if (isDuringQuest)
        {
            speechbubbleText.message.text = GetActiveQuestGreeting(currentQuestID);
            speechbubbleText.SetResponseType(false);
            // The during-quest line is the only case that ends the dialogue after the click
            // instead of calling followingMethod.
            isFinal = true;
        }else if (isQuestCompleteDialogue)
        {
            speechbubbleText.message.text = GetQuestDialogue();
        }

        //Determine position of the bubble near the NPC
        currentSpeechBubble.transform.position = this.currentNPC.SpeechBubbleLocation.transform.position + new Vector3(this.currentNPCSpeechBubbleOffsetX, this.currentNPCSpeechBubbleOffsetY, 0.0f);

        // The flag was just set by the message getter; a node with responses uses the yellow
        // style, and its text moves down 2.3 units.
        if (this.currentMessageResponseRequired)
        {
            this.currentSpeechBubble.GetComponent<Animator>().CrossFade("YellowSpeechBubbleIn", 0.0f);
            speechbubbleText.gameObject.transform.position += new Vector3(0.0f, -2.3f, 0.0f);
        }
        else
            this.currentSpeechBubble.GetComponent<Animator>().CrossFade("WhiteSpeechBubbleIn", 0.0f);
        
        
        // Input stays locked after this bubble; CloseDialogueCanvas unlocks it.
        GameManager.Instance.inputLocked = true;
        // The half-second delay keeps the click that opened the bubble from closing it
        // immediately.
        yield return new WaitForSeconds(0.5f);
        yield return WaitForInput();

        
        // Runs after every bubble, greetings included, using whatever currentQuestID and
        // currentNode hold at that moment.
        ProcessQuests();


        if (isFinal)
        {
            EndDialogue();
            yield return null;
        }
        else
        {
            followingMethod();
        }

    }

    public void CloseSpeechBubble()
    {
        currentSpeechBubble.SetActive(false);        
    }

    /// <summary>
    /// Undoes StartDialogue's setup: lets the NPC move, hides the bubble, signals the camera,
    /// unlocks input, hides the canvas and brings back adventurers and the menu.
    /// </summary>
    public void CloseDialogueCanvas(bool closeAmity)
    {
        if(this.npcController != null)
        {
            this.npcController.allowMovement = true;
        }

        CloseSpeechBubble();

        //Do this by default, but share with the Found Companion
        CameraManager.Instance.waitComplete = true;        

        GameManager.Instance.inputLocked = false;

        activeNPCDialogueCanvas.ToggleMenu(false);
        EventManager.Instance.CallHideAdventurers(true);
        MenuController.Instance.toggleMenu(true);
    }

    /// <summary>
    /// Builds the dialogue canvas and fills its header; the role text comes from
    /// currentNPCInformation, so GetGreeting must have run first.
    /// </summary>
    public void InitDialogueCanvas()
    {
        GameObject canvas = (GameObject)GameObject.Instantiate(Resources.Load("NPCDialogueCanvas"));
        activeNPCDialogueCanvas = canvas.GetComponent<NPCDialogueCanvas>();

        //Update Header
        activeNPCDialogueCanvas.InitButtons(this.currentNPC);
        activeNPCDialogueCanvas.NPCName.text = this.currentNPC.title;
        activeNPCDialogueCanvas.role.text = this.currentNPCInformation.NPCProfession;
    }

    /// <summary>
    /// When the node just shown has the triggersQuest flag and the quest is not DialogueOnly, plays
    /// the accept sound, shows the accepted pop-up and adds the quest to the accepted list.
    /// </summary>
    public void ProcessQuests()
    {
        Quest thisQuest = QuestManager.Instance.questDB.Where(x => x.questID == this.currentQuestID).FirstOrDefault();
        List<DialogueNode> conversation = new List<DialogueNode>();

        if (!isQuestCompleteDialogue)
            conversation = thisQuest.startingConversation;
        else
            conversation = thisQuest.completedConversation;

        //Create a new quest once we got to the text in the dialogue that suggests it
        if (conversation[this.currentNode].triggersQuest && (thisQuest.questType != QuestType.DialogueOnly))
        {   
            AudioManager.Instance.playClip(AudioClip.questaccept);
            GameObject canvas = (GameObject)GameObject.Instantiate(Resources.Load("QuestAcceptedCanvas"));
            QuestAcceptedCanvas canvasScript = canvas.GetComponent<QuestAcceptedCanvas>();
            canvasScript.questTitle.text = thisQuest.questTitle;
            QuestManager.Instance.AddQuest(this.currentQuestID);
        }
        
    }

    /// <summary>
    /// Creates one numbered button per response of the current node, e.g. "1.", "2.", under the
    /// canvas's responsesContainer, then shows and fades in the responses panel.
    /// </summary>
    public void InitResponses()
    {
        //Create the instance on the canvas to all have the responses
        Quest thisQuest = QuestManager.Instance.questDB.Where(x => x.questID == this.currentQuestID).FirstOrDefault();

        if (!isQuestCompleteDialogue)
        {
            for (int j = 0; j < thisQuest.startingConversation[this.currentNode].responses.Count; j++)
            {
                Debug.Log("load the response options now!");
                GameObject canvas = (GameObject)GameObject.Instantiate(Resources.Load("ButtonResponse"));
                //Check if the activeNPCCanvas exist, if it doesn't don't attempt any caching and return out of this
                if (activeNPCDialogueCanvas == null)
                    return;
                
                // Each button keeps its response object, so the choice can be handled from the
                // button.
                canvas.transform.parent = activeNPCDialogueCanvas.responsesContainer.transform;
                ButtonResponse canvasScript = canvas.GetComponent<ButtonResponse>();
                canvasScript.response = thisQuest.startingConversation[this.currentNode].responses[j];
                canvasScript.responseNumber.text = j + 1 + ".";
                canvasScript.responseText.text = thisQuest.startingConversation[this.currentNode].responses[j].message;
            }
        }
        else
        {            
            for (int j = 0; j < thisQuest.completedConversation[this.currentNode].responses.Count; j++)
            {
                GameObject canvas = (GameObject)GameObject.Instantiate(Resources.Load("ButtonResponse"));
                //Check if the activeNPCCanvas exist, if it doesn't don't attempt any caching and return out of this
                if (activeNPCDialogueCanvas == null)
                    return;

                canvas.transform.parent = activeNPCDialogueCanvas.responsesContainer.transform;
                ButtonResponse canvasScript = canvas.GetComponent<ButtonResponse>();
                canvasScript.response = thisQuest.completedConversation[this.currentNode].responses[j];
                canvasScript.responseNumber.text = j + 1 + ".";
                canvasScript.responseText.text = thisQuest.completedConversation[this.currentNode].responses[j].message;
            }            
        }
        //Activate the respones container 
        activeNPCDialogueCanvas.responses.SetActive(true);
        //Move the responses into view
        activeNPCDialogueCanvas.responses.GetComponent<Animator>().CrossFade("DialogueResponsesFadeIn", 0.0f);
    }

    /// <summary>
    /// Picks a random greeting matching the NPC's amity level; it also records which NPCInformation
    /// belongs to this NPC.
    /// </summary>
    private string GetGreeting(string NPCtitle)
    {
        this.currentMessageResponseRequired = false;

        //Get the out currentNPCInfo
        for (int inc = 0; inc < this.NPCInformation.Count; inc++)
        {
            // The first entry whose NPCname equals the title wins; with no match,
            // currentNPCInformation keeps its previous value.
            if (this.NPCInformation[inc].NPCname == NPCtitle)
            {
                this.currentNPCInformation = this.NPCInformation[inc];
                break;
            }
        }

        //Get the amity state from the NPC
        amityLevel amity = GetAmityFromInt(this.currentNPCInformation.amity);

        List<NPCGreeting> npcGreetings = new List<NPCGreeting>();
        for (int j = 0; j < this.currentNPCInformation.greetings.Count; j++)
        {
            if (amity == this.currentNPCInformation.greetings[j].amityLevel)
        	{
                npcGreetings.Add(this.currentNPCInformation.greetings[j]);
            }
        }

	    // The integer Random.Range excludes its upper bound, so three matching greetings give an
	    // index from 0 to 2.
	    string greeting = npcGreetings[UnityEngine.Random.Range(0, npcGreetings.Count)].greeting;        	    

        //And finally return the greeting
        return greeting;
    }

    /// <summary>
    /// Matches on the current NPC's title and the quest ID, and stores the matching list index in
    /// activeQuestIndex. Returns NotStarted when no accepted quest matches.
    /// </summary>
    public QuestStatus CheckQuestStatus(string NPCtitle, int requestedQuestID)
    {         
        for (int inc = 0; inc < QuestManager.Instance.acceptedQuests.Count; inc++ )
        {
            if (QuestManager.Instance.acceptedQuests[inc].npcOwner == (this.currentNPC.title) &&
                (requestedQuestID == QuestManager.Instance.acceptedQuests[inc].questID))
            {                
                activeQuestIndex = inc;
                return QuestManager.Instance.acceptedQuests[inc].questStatus;
            }            
        }
        return QuestStatus.NotStarted;
    }

    /// <summary>
    /// Returns the first during-quest node whose amity matches the NPC's current level, in list
    /// order.
    /// </summary>
    private string GetActiveQuestGreeting(int _questID)
    {
        this.currentMessageResponseRequired = false;
        //Get the amity state from the NPC
        amityLevel currentNPCAmityLevel = GetAmityFromInt(this.currentNPCInformation.amity);

        //Get a quest from the DB
        Quest _quest = QuestManager.Instance.questDB.Where(x => x.questID == _questID).FirstOrDefault();

        //And from thet quest get the active
        List<DialogueNode> randomDialoguesOfOneAmityLevel = _quest.duringQuestConversation.Where(x => x.amity == currentNPCAmityLevel).ToList<DialogueNode>();

        return randomDialoguesOfOneAmityLevel[0].message;
    }

    /// <summary>
    /// Returns the current node's text from the active conversation and sets
    /// currentMessageResponseRequired when that node has responses; also switches
    /// currentNPCInformation to the quest owner's entry.
    /// </summary>
    private string GetQuestDialogue()
    {
        this.currentMessageResponseRequired = false;

        //Determine who do I need to find in our database
        string NPCtitle = QuestManager.Instance.questDB.Where(x => x.questID == this.currentQuestID).FirstOrDefault().npcOwner;

        //Get that NPC information 
        for (int inc = 0; inc < this.NPCInformation.Count; inc++)
        {
            if (this.NPCInformation[inc].NPCname == NPCtitle)
            {
                this.currentNPCInformation = this.NPCInformation[inc];
                break;
            }
        }

        //Get the amity state from the NPC
        amityLevel amity = GetAmityFromInt(this.currentNPCInformation.amity);

        Quest thisQuest = QuestManager.Instance.questDB.Where(x => x.questID == this.currentQuestID).FirstOrDefault();
        string message = "My safe word is Utah.";

        if (!isQuestCompleteDialogue)
        {
            message = thisQuest.startingConversation[this.currentNode].message;

            if (thisQuest.startingConversation[this.currentNode].responses.Count > 0)
                this.currentMessageResponseRequired = true;
        }
        else
        {
            if (this.isQuestCompleteDialogue)
            {
                message = thisQuest.completedConversation[this.currentNode].message;

                if (thisQuest.completedConversation[this.currentNode].responses.Count > 0)
                    this.currentMessageResponseRequired = true;
            }
        }

        return message;
    }

    /// <summary>
    /// Maps 0–100 amity onto three levels: above 75 is friendly, 26 to 75 neutral, 25 or less
    /// triggered; so 75 is neutral and 25 is triggered.
    /// </summary>
    public amityLevel GetAmityFromInt(int amountAmity)
    {
        //This method determines the NPC's mood based on the amount of hidden amity counter
        if (amountAmity > 75)
            return amityLevel.friendly;
        else if ((amountAmity > 25))
            return amityLevel.neutral;
        else
            return amityLevel.triggered;
    }

    /// <summary>
    /// Yields one frame at a time until the left mouse button is pressed in a frame.
    /// </summary>
    IEnumerator WaitForInput()
    {
        while (!Input.GetMouseButtonDown(0))
        {
            yield return null;
        }
    }

    /// <summary>
    /// Adds amount to the first NPC whose name matches and clamps the result to 0–100; e.g. 90 + 20
    /// becomes 100 and 10 - 30 becomes 0.
    /// </summary>
    public void IncAmity(int amount, string npcName)
    {
        for (int i = 0; i < this.NPCInformation.Count; i++)
        {
            if (this.NPCInformation[i].NPCname == npcName)
            {
                this.NPCInformation[i].amity += amount;
                if (this.NPCInformation[i].amity < 0) { this.NPCInformation[i].amity = 0; }
                if (this.NPCInformation[i].amity > 100) { this.NPCInformation[i].amity = 100; }

                break;
            }
        }
    }
}
