/*
 * Makes a townsperson clickable and shows or hides it by time of day. A click starts dialogue
 * through NPCManager only when the lead adventurer is within NPCDialogueDistance and no blocking
 * menu, conversation or click lock is active; it then hides the quest notification canvas.
 * Visibility comes from the NPCInformation entry whose NPCname matches title. SetVisibility
 * applies that entry and starts ShowDayNightLoop, which calls SetVisibility again after a few
 * seconds, so the check repeats while the object stays active.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class NPC : ClickableObject
{
    public QuestNotificationsCanvas qnc;
    public MeshRenderer parentMeshRenderer;
    public MeshRenderer optionalMeshRenderer1;
    public MeshRenderer optionalMeshRenderer2;
    public BoxCollider parentBoxCollider;
    public string title;
    public GameObject SpeechBubbleLocation;
    public NPCInformation npcinfo;

    [Header(".5 is half size, 1 is normal, 2 is double sized etc...")]
    public float customSpeechBubbleSize = 1.0f;

    public override void OnClick()
    {
        Adventurer leadAdventurer = GameManager.Instance.GetLeadAdventurer();
        // Distance is measured in x and y only, so a difference in depth does not block a nearby
        // click.
        Vector2 startPos = new Vector2(leadAdventurer.gameObject.transform.position.x,
           leadAdventurer.gameObject.transform.position.y);

        Vector2 endPos = new Vector2(gameObject.transform.position.x,
            gameObject.transform.position.y);

        float distanceToCheck = Vector2.Distance(startPos, endPos);
        if (distanceToCheck > NPCManager.Instance.NPCDialogueDistance)
        {
            return;
        }

        if(BazaarCanvasController.Instance.isOpen)
        {
            return;
        }

        if(InboxController.Instance.isOpen)
        {
            return;
        }

        if(EquipmentController.Instance.isOpen)
        {
            return;
        }

        if(GameManager.Instance.disableClickables)
        {
            return;
        }

        if(NPCManager.Instance.isTalking)
        {
            return;
        }

        // NPCDialogueCanvas.Leave sets qnc back to full alpha.
        NPCManager.Instance.StartDialogue(this);
        qnc.SetCGAlpha(0f);
    }

    private void Start()
    {
        // FirstOrDefault leaves npcinfo null when no entry matches title; SetVisibility repeats
        // this lookup in that case.
        npcinfo = NPCManager.Instance.NPCInformation.Where(x => x.NPCname == title).FirstOrDefault();
        SetVisibility(true);
    }

    private void OnEnable()
    {
        // A closed map ends the loop; Start runs the first check, this one each return.
        if (npcinfo != null)
        {
            SetVisibility(true);
        }
    }

    private IEnumerator ShowDayNightLoop()
    {
        // Random.Range with ints excludes the upper bound, so the wait is 5 to 9 whole seconds.
        yield return new WaitForSeconds(Random.Range(5, 10));

        // Passing false lets the distance guard apply, so after the first check an NPC never
        // switches state while the lead adventurer stands within NPCShowHideDistance.
        SetVisibility(false);
    }

    private void SetVisibility(bool isFirstTime)
    {
        if (npcinfo == null)
        {
            npcinfo = NPCManager.Instance.NPCInformation.Where(x => x.NPCname == title).FirstOrDefault();
        }

        bool isDayTime = TimeManager.Instance.GetIsDayTime();
        Adventurer leadAdventurer = GameManager.Instance.GetLeadAdventurer();

        bool tooClose = false;
        // tooClose is true when the lead adventurer is nearer than NPCShowHideDistance, and then
        // nothing below changes, so no one appears or vanishes in view.
        if (Vector3.Distance(leadAdventurer.gameObject.transform.position, gameObject.transform.position) <
            NPCManager.Instance.NPCShowHideDistance)
        {
            tooClose = true;
        }
        // The first check always applies, so an NPC starts in the right state even when it spawns
        // next to the lead adventurer.
        if (isFirstTime)
        {
            tooClose = false;
        }

        if (isDayTime)
        {
            // showAtDay and showAtNight are read separately, so an NPC can be set to appear in
            // both periods, in one, or in neither.
            if (npcinfo.showAtDay)
            {
                if (!tooClose)
                {
                    // The collider is switched together with the renderers, so a hidden NPC cannot
                    // be clicked either.
                    parentBoxCollider.enabled = true;
                    parentMeshRenderer.enabled = true;
                    if(optionalMeshRenderer1 != null)
                    {
                        optionalMeshRenderer1.enabled = true;
                    }
                    if(optionalMeshRenderer2 != null)
                    {
                        optionalMeshRenderer2.enabled = true;
                    }
                }
            }
            else
            {
                if (!tooClose)
                {
                    parentBoxCollider.enabled = false;
                    parentMeshRenderer.enabled = false;
                    if (optionalMeshRenderer1 != null)
                    {
                        optionalMeshRenderer1.enabled = false;
                    }
                    if (optionalMeshRenderer2 != null)
                    {
                        optionalMeshRenderer2.enabled = false;
                    }
                }
            }
        }
        else //nightTime
        {
            if (npcinfo.showAtNight)
            {
                if (!tooClose)
                {
                    parentBoxCollider.enabled = true;
                    parentMeshRenderer.enabled = true;
                    if (optionalMeshRenderer1 != null)
                    {
                        optionalMeshRenderer1.enabled = true;
                    }
                    if (optionalMeshRenderer2 != null)
                    {
                        optionalMeshRenderer2.enabled = true;
                    }
                }
            }
            else
            {
                if (!tooClose)
                {
                    parentBoxCollider.enabled = false;
                    parentMeshRenderer.enabled = false;
                    if (optionalMeshRenderer1 != null)
                    {
                        optionalMeshRenderer1.enabled = false;
                    }
                    if (optionalMeshRenderer2 != null)
                    {
                        optionalMeshRenderer2.enabled = false;
                    }
                }
            }
        }

        // Each call starts exactly one new wait, so one chain keeps rechecking the state every 5
        // to 9 seconds while the object is active.
        StartCoroutine(ShowDayNightLoop());
    }
}
