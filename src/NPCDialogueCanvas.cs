/*
 * Runs the dialogue panel opened on an NPC. It shows or hides the Talk, Quests, Shop, Craft and
 * Gift buttons, draws the NPC's amity meter and label, and lists quest or dialogue buttons. Talk
 * and Quest close the panel through the Animator and wait one second; QuestLoad then rebuilds the
 * list from QuestManager and reopens the panel. Leave hands closing to NPCManager and destroys
 * this canvas 0.75 seconds later. Talk, Quest and Leave each ignore clicks for 1.5 seconds after
 * one is accepted, so a double click cannot queue a second load or close.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class NPCDialogueCanvas : MonoBehaviour
{

    [Header("- General -")]
    public Animator anim;
    public Text NPCName;
    public Text role;
    /// <summary>
    /// Name of the NPC whose amity this canvas shows; InitButtons(NPC) sets it, and SetAmity and
    /// CallAmityPopUp look the NPC up by it.
    /// </summary>
    private string npcNameString;

    [Header("- Amity -")]
    public Color red;
    [Header("- Amity -")]
    public Color green;
    [Header("- Amity -")]
    public Color white;
    public GameObject amityImage;
    public GameObject addAmity;
    public GameObject loseAmity;
    public GameObject amityMeter;
    public GameObject amityText;
    public GameObject amityLabelText;
    public Image face;
    public Text amityUpAmountText;
    public Text amityDownAmountText;

    [Header("- Buttons -")]
    public GameObject buttonContainer;
    public GameObject talk;
    public GameObject quests;
    public GameObject shop;
    public GameObject craft;
    public GameObject gift;
    public GameObject leave;

    [Header("- Responses -")]
    public GameObject responses;
    public GameObject responsesContainer;

    //Checks if there are quests available
    //Loads specific Talk dialogue or loads all quests into buttons
    private bool isDialogueOnly;

    //Quest - Load up any available quests
    private bool isQuestCooled = true;

    //Talk - Load up available dialogues
    private bool isTalkCooled = true;

    #region Start/Restart

    public void InitButtons(NPC npc)
    {

        // Both QuestManager lists are refreshed before their counts decide which buttons show.
        QuestManager.Instance.LoadAllQuestsForNPC();
        QuestManager.Instance.LoadAllDialogueQuestsForNPC();

        //---
        //Talk Button initialization
        if (NPCManager.Instance.currentNPCInformation.includeTalk)
        {
            // With talk enabled and dialogues available, the button is left in its existing state
            // rather than set active.
            if (QuestManager.Instance.availableDialoguesPerNPC.Count == 0)
            {
                talk.SetActive(false);
            }
        }
        else
        {
            talk.SetActive(false);
        }

        //---
        //Quest Button initialization
        if (QuestManager.Instance.availableQuestsPerNPC.Count == 0)
        {
            quests.SetActive(false);
        }
        else
        {
            Debug.Log("TODO: check if there are quests available");
            quests.SetActive(true);
        }

        //---
        //Shop Button initialization
        if (NPCManager.Instance.currentNPCInformation.includeShop)
        {
                shop.SetActive(true);
        }
        else
        {
            shop.SetActive(false);
        }
        //---
        //Craft Button initialization
        if (NPCManager.Instance.currentNPCInformation.includeCraft)
        {
        }
        else
        {
            // Craft and Gift are only ever hidden here, never shown, so they keep their existing
            // state when their flags are set.
            craft.SetActive(false);
        }
        //--- 
        //Gift Button initialization
        if (NPCManager.Instance.currentNPCInformation.includeGift)
        {
        }
        else
        {
            gift.SetActive(false);
        }

        //---
        //Response initialization
        responses.SetActive(false);

        // This must be set before SetAmity, which finds the NPC's entry by this name.
        npcNameString = npc.title;
        SetAmity();
    }

    /// <summary>
    /// Hides the five action buttons at once; leave is untouched and stays as the way out.
    /// </summary>
    public void InitButtons()
    {
        talk.SetActive(false);
        quests.SetActive(false);
        shop.SetActive(false);
        craft.SetActive(false);
        gift.SetActive(false);
    }

    #endregion

    #region Amity
    public void SetAmity()
    {
        NPCInformation info = NPCManager.Instance.NPCInformation.Where(x => x.NPCname == npcNameString).FirstOrDefault();
        // Amity is read as a percentage: 45 fills 0.45 of the meter, 150 is capped at 1 and -20 at
        // 0, while the text still shows the raw value.
        float adjustedAmity = ((float)info.amity / 100f);

        if (adjustedAmity > 1f)
        {
            adjustedAmity = 1f;
        }

        if (adjustedAmity < 0f)
        {
            adjustedAmity = 0f;
        }

        amityMeter.GetComponent<Image>().fillAmount = adjustedAmity;

        // Each of the three levels sets its own label and colour; a level outside them leaves the
        // label empty and the face colour unchanged.
        amityLevel level = NPCManager.Instance.GetAmityFromInt(info.amity);

        string descriptionOfAmity = string.Empty;
        if (level == amityLevel.friendly)
        {
            descriptionOfAmity = "Friendly";
            face.color = green;
        }

        if (level == amityLevel.neutral)
        {
            descriptionOfAmity = "Neutral";
            face.color = white;
        }

        if (level == amityLevel.triggered)
        {
            descriptionOfAmity = "Triggered";
            face.color = red;
        }

        amityLabelText.GetComponent<Text>().text = descriptionOfAmity;
        amityText.GetComponent<Text>().text = info.amity + "% Amity";
    }
    #endregion

    #region ButtonActions
    public void Talk()
    {
        if (!isTalkCooled)
        {
            return;
        }

        // The cooldown starts first, so repeated clicks within 1.5 seconds return above; 1.5 s is
        // longer than the 1 s delay before QuestLoad.
        StartCoroutine(TalkButtonCooled());

        AudioManager.Instance.playClip(AudioClip.click);
        anim.SetTrigger("Close");

        // Tells QuestLoad to list dialogues rather than quests.
        isDialogueOnly = true;
        // QuestLoad runs after one second, giving the Close trigger time to play, and it reopens
        // the panel itself.
        Invoke("QuestLoad", 1f);
    }

    private IEnumerator TalkButtonCooled()
    {
        isTalkCooled = false;
        yield return new WaitForSeconds(1.5f);
        isTalkCooled = true;
    }

    public void Quest()
    {
        if (!isQuestCooled)
        {
            return;
        }

        StartCoroutine(QuestButtonCooldown());

        AudioManager.Instance.playClip(AudioClip.click);
        anim.SetTrigger("Close");

        isDialogueOnly = false;
        Invoke("QuestLoad", 1f);
    }

    private IEnumerator QuestButtonCooldown()
    {
        isQuestCooled = false;
        yield return new WaitForSeconds(1.5f);
        isQuestCooled = true;
    }

    //Check if pre-reqs are met
    private void QuestLoad()
    {
        if(isDialogueOnly)
        {
            Debug.Log("Load quests and isDialogueOnly");
        }

        //Need to recheck since the number of quest objectives accepted may have changed
        QuestManager.Instance.LoadAllQuestsForNPC();
        QuestManager.Instance.LoadAllDialogueQuestsForNPC();

        //Check if quest is compelted and hide it if so
        int highestAdvLv = AdventurerManager.Instance.GetHighestAdventurerLevelInParty();

        // Hides the action buttons so the reopened panel shows only quest buttons and leave.
        InitButtons();
        if(isDialogueOnly)
        {
            if (QuestManager.Instance.availableDialoguesPerNPC != null)
            {
                for (int inc = 0; inc < QuestManager.Instance.availableDialoguesPerNPC.Count(); inc++)
                {
                    // Each entry is matched by questID to its accepted record, for its status, and
                    // to its questDB record, for its level requirement.
                    var assignedQuest = QuestManager.Instance.acceptedQuests.Where(x => x.questID == QuestManager.Instance.availableDialoguesPerNPC[inc].questID).FirstOrDefault();
                    var ThisQuest = QuestManager.Instance.questDB.Where(x => x.questID == QuestManager.Instance.availableDialoguesPerNPC[inc].questID).FirstOrDefault();

                    //Hide complted quests
                    if (assignedQuest.questStatus == QuestStatus.Completed)
                    {
                        continue;
                    }

                    //Hide quests that the player doesnt meet the pre-reqs for
                    if (ThisQuest.prereqAdventurerLevel > highestAdvLv)
                    {
                        continue;
                    }

                    // A new button is created from the ButtonQuest prefab in Resources for each
                    // entry that passes both checks, and is parented under buttonContainer.
                    GameObject newOb = (GameObject)Instantiate(Resources.Load("ButtonQuest"));
                    ButtonQuest buttonQuest = newOb.GetComponent<ButtonQuest>();
                    buttonQuest.questTitle.text = QuestManager.Instance.availableDialoguesPerNPC[inc].questTitle.ToString();
                    buttonQuest.questID = QuestManager.Instance.availableDialoguesPerNPC[inc].questID;

                    newOb.transform.parent = buttonContainer.transform;
                }
                // Moving leave to the end keeps it below the newly added buttons.
                leave.transform.SetAsLastSibling();
            }
        }
        else
        {
            if (QuestManager.Instance.availableQuestsPerNPC != null)
            {
                for (int inc = 0; inc < QuestManager.Instance.availableQuestsPerNPC.Count(); inc++)
                {
                    var assignedQuest = QuestManager.Instance.acceptedQuests.Where(x => x.questID == QuestManager.Instance.availableQuestsPerNPC[inc].questID).FirstOrDefault();
                    var ThisQuest = QuestManager.Instance.questDB.Where(x => x.questID == QuestManager.Instance.availableQuestsPerNPC[inc].questID).FirstOrDefault();
                    //Hide complted quests
                    if (assignedQuest.questStatus == QuestStatus.Completed)
                    {
                        continue;
                    }

                    //Hide quests that the player doesnt meet the pre-reqs for
                    if (ThisQuest.prereqAdventurerLevel > highestAdvLv)
                    {
                        continue;
                    }

                    GameObject newOb = (GameObject)Instantiate(Resources.Load("ButtonQuest"));
                    ButtonQuest buttonQuest = newOb.GetComponent<ButtonQuest>();
                    buttonQuest.questTitle.text = QuestManager.Instance.availableQuestsPerNPC[inc].questTitle.ToString();
                    buttonQuest.questID = QuestManager.Instance.availableQuestsPerNPC[inc].questID;
                    // Quests that CheckQuestComplete reports as complete get a green button; the
                    // dialogue list has no such marking.
                    if (QuestManager.Instance.CheckQuestComplete(buttonQuest.questID))
                    {
                        buttonQuest.TurnButtonGreen();
                    }

                    newOb.transform.parent = buttonContainer.transform;
                }
                leave.transform.SetAsLastSibling();
            }

        }

        // Reopens with the OpenNoAmity trigger rather than Open, the trigger ToggleMenu uses.
        anim.SetTrigger("OpenNoAmity");
    }

    public void ArmorShop()
    {
        AudioManager.Instance.playClip(AudioClip.click);

        // Merchant and inventory open together, then Leave closes the dialogue; if Leave is still
        // cooling down, that close is skipped.
        MerchantCanvasController.Instance.toggleMenu(true);
        InventoryController.Instance.toggleMenu(true);
        Leave();
    }

    public void Craft()
    {
        AudioManager.Instance.playClip(AudioClip.click);

        // Only logs the method name.
        Debug.Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);
    }

    public void Leave()
    {
        if(!isLeaveCooled)
        {
            return;
        }

        StartCoroutine(LeaveButtonCooled());

        AudioManager.Instance.playClip(AudioClip.click);
        QuestNotificationsCanvas qnc = NPCManager.Instance.currentNPC.qnc;
        // Restores the quest notification canvas that NPC.OnClick set to zero alpha.
        qnc.SetCGAlpha(1f);

        Debug.Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);

        NPCManager.Instance.CloseDialogueCanvas(true);

        // Closing is staged: CloseAmity fires 0.5 s after Leave, and the canvas is destroyed 0.25
        // s after that.
        Invoke("CloseAmityAndDestroy", .5f);

        // Asks EventManager to show quest notifications again after the close.
        EventManager.Instance.CallShowQuestNotifications();
    }
    //Leave - control invoking coroutine from multiple buttons
    private bool isLeaveCooled = true;
    /// <summary>
    /// The same 1.5 s guard as Talk and Quest; it also covers ArmorShop, which calls Leave.
    /// </summary>
    private IEnumerator LeaveButtonCooled()
    {
        isLeaveCooled = false;
        yield return new WaitForSeconds(1.5f);
        isLeaveCooled = true;
    }

    public void Gift()
    {
        AudioManager.Instance.playClip(AudioClip.click);

        Debug.Log(System.Reflection.MethodInfo.GetCurrentMethod().Name);
    }

    public void ToggleMenu(bool b)
    {
        if (b)
        {
            anim.SetTrigger("Open");
        }
        else
        {
            anim.SetTrigger("Close");
        }
    }

    /// <summary>
    /// Runs from the Invoke in Leave; SelfDestruct follows 0.25 s later.
    /// </summary>
    public void CloseAmityAndDestroy()
    {
        anim.SetTrigger("CloseAmity");
        Invoke("SelfDestruct", .25f);
    }

    /// <summary>
    /// Removes the closed canvas. The rest of leaving (townsperson, camera, input, menu bar,
    /// followers, quest marks) was already undone by Leave and NPCManager.CloseDialogueCanvas.
    /// </summary>
    private void SelfDestruct()
    {
        Destroy(gameObject);
    }

    public void CallAmityPopUp(int amityChange)
    {
        NPCInformation info = NPCManager.Instance.NPCInformation.Where(x => x.NPCname == npcNameString).FirstOrDefault();
        // The sign picks the popup: +10 shows '+10% amity', -5 shows '-5% amity', and 0 falls into
        // the lose branch as '-0% amity'.
        if (amityChange > 0)
        {
            amityUpAmountText.text = "+" + amityChange + "% amity";
            addAmity.SetActive(true);
            addAmity.GetComponent<Animator>().SetTrigger("PopUp");
            AudioManager.Instance.playClip(AudioClip.amityup);
        }
        else
        {
            amityDownAmountText.text = "-" + Mathf.Abs(amityChange) + "% amity";
            loseAmity.SetActive(true);
            loseAmity.GetComponent<Animator>().SetTrigger("PopUp");
            AudioManager.Instance.playClip(AudioClip.amitydown);
        }
        // Stored amity changes only after the popup is set; SetAmity then redraws the meter, label
        // and colour from the new value.
        NPCManager.Instance.IncAmity(amityChange, info.NPCname);
        SetAmity();
    }

    public void Hover()
    {
        AudioManager.Instance.Hover();
    }

    public void HoverStop()
    {
        AudioManager.Instance.StopHover();
    }

    #endregion
}
