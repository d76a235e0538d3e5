using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Shows staggered drop notices on this canvas, records won loot in the battle session data and
/// gives XP to living adventurers.
/// </summary>
public class ItemDropCanvas : MonoBehaviour
{
    public RectTransform rtItemDropPosition;
                                              
    private static ItemDropCanvas _instance;
    public float coolTimer = 0.5f;
    public bool isCool = true;
    public List<ItemDropNotification> itemDropNotifications = new List<ItemDropNotification>();


    /// <summary>
    /// Found lazily and cached; stays null while no ItemDropCanvas is in the scene.
    /// </summary>
    public static ItemDropCanvas Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<ItemDropCanvas>();
            }

            return _instance;
        }
    }

    //isolate the creation of item drop - wait for delay then drop
    IEnumerator CreateItemDropNotification(ItemType itemType, int id, int qty, float delay)
    {
        // The delay staggers notices. Callers pass i * 0.25, so index 0 shows at once and index 2
        // after 0.5 seconds.
        yield return new WaitForSeconds(delay);
        //only instantiate if in terms with cool down
        if (isCool)
        {
            //start cool down again
            StartCoroutine(DropCooldown());
        } else
        {
            // If the cooldown is running, this notice is retried after 0.25 seconds. With
            // coolTimer at 0.5 it can be retried more than once.
            Debug.Log("Item Drop was not cooled down!");
            //if drop not cool - then call again in 0.25 seconds
            StartCoroutine (CreateItemDropNotification(itemType, id, qty, 0.25f));
            yield break;
        }

        //create the notification prefab
        GameObject itemDropObj = (GameObject)Instantiate(Resources.Load("ItemDropNotification"));
        //Set this canvas as its parent
        itemDropObj.transform.parent = this.transform;

        //get the transform
        RectTransform rtItemDDrop = itemDropObj.GetComponent<RectTransform>();

        //new way for drops to spawn
        rtItemDDrop.anchoredPosition = rtItemDropPosition.anchoredPosition;


        //get the prefab controller
        ItemDropNotification itemDropNotification = itemDropObj.GetComponent<ItemDropNotification>();
        itemDropNotification.SetItem(itemType, id, qty);
        // Runs before the new notice is added to the list, so only older notices scoot up.
        CallScootUpForAllButtons();
        //add it to the list
        itemDropNotifications.Add(itemDropNotification);

    }

    //isolate the creation of item drop - wait for delay then drop
    IEnumerator CreatePesoDropNotification(int _qty, float delay)
    {
        yield return new WaitForSeconds(delay);

        //only instantiate if in terms with cool down
        if (isCool)
        {
            //start cool down again
            StartCoroutine(DropCooldown());
        }
        else
        {
            Debug.Log("Peso Drop was not cooled down!");
            //if drop not cool - then call again in 0.25 seconds
            StartCoroutine(CreatePesoDropNotification(_qty,  0.25f));
            yield break;
        }

        //add the peos to the game manager stats
        GameManager.Instance.incPesos(_qty);

        //create the notification prefab
        GameObject pesoDropObj = (GameObject)Instantiate(Resources.Load("PesoDropNotification"));
        //Set this canvas as its parent
        pesoDropObj.transform.parent = this.transform;

        //get the transform
        RectTransform rtItemDDrop = pesoDropObj.GetComponent<RectTransform>();

        //new way for drops to spawn
        rtItemDDrop.anchoredPosition = rtItemDropPosition.anchoredPosition;

        //get the prefab controller
        ItemDropNotification itemDropNotification = pesoDropObj.GetComponent<ItemDropNotification>();
        itemDropNotification.SetPesos(_qty);
        CallScootUpForAllButtons();
        //add it to the list
        itemDropNotifications.Add(itemDropNotification);

    }

    void CallScootUpForAllButtons()
    {
        for (int i = 0; i < itemDropNotifications.Count; i++)
        {
            itemDropNotifications[i].CallScootUp();
        }
    }

    //expect a list of item drops
    public void DropItemsPesosXP(List<ItemDrop> itemDrops, List<ItemDrop> weaponDrops, List<ItemDrop> equipmentDrops, float pesoMin, float pesoMax, float xpMin, float xpMax)
    {
        //start with items
        //process list
        if (itemDrops != null && itemDrops.Count > 0)
        {
            // Delays use the list index, not the count of passed rolls. Items, weapons and
            // equipment each restart at 0, so only the cooldown spaces their notices apart.
            for (int i = 0; i < itemDrops.Count; i++)
            {
                //do a roll to see it will drop
                if (Random.Range(0f,1f) <= itemDrops[i].chances)
                {
                    //RNG passes so will drop and drop qty
                    Debug.Log("Drop Item:" + itemDrops[i].ID);
                    GameManager.Instance.battleSessionData.itemDrops.Add(itemDrops[i]);
                    // Quantity is always 1 per drop.
                    StartCoroutine(CreateItemDropNotification(itemDrops[i].itemType, itemDrops[i].ID, 1, i * 0.25f));

                }
            }
        }

        //----------WEAPONS-------
        if (weaponDrops != null && weaponDrops.Count > 0)
        {
            for (int i = 0; i < weaponDrops.Count; i++)
            {
                //do a roll to see it will drop
                if (Random.Range(0f, 1f) <= weaponDrops[i].chances)
                {
                    //RNG passes so will drop and drop qty
                    Debug.Log("Drop Weapon:" + weaponDrops[i].ID);
                    GameManager.Instance.battleSessionData.weaponDrops.Add(weaponDrops[i]);
                    StartCoroutine(CreateItemDropNotification(weaponDrops[i].itemType, weaponDrops[i].ID, 1, i * 0.25f));
                }
            }
        }

        //---------EQUIPMENT----------
        if (equipmentDrops != null && equipmentDrops.Count > 0)
        {
            for (int i = 0; i < equipmentDrops.Count; i++)
            {
                //do a roll to see it will drop
                if (Random.Range(0f, 1f) <= equipmentDrops[i].chances)
                {
                    //RNG passes so will drop and drop qty
                    Debug.Log("Drop Equipment:" + equipmentDrops[i].ID);
                    GameManager.Instance.battleSessionData.equipmentDrops.Add(equipmentDrops[i]);
                    StartCoroutine(CreateItemDropNotification(equipmentDrops[i].itemType, equipmentDrops[i].ID, 1, i * 0.25f));
                }
            }
        }
        

        //deal with pesos
        int pesos = (int)Random.Range(pesoMin, pesoMax);
        // A zero or negative roll adds nothing to the session and shows no notice.
        if (pesos > 0)
        {
            GameManager.Instance.battleSessionData.pesoDrops = GameManager.Instance.battleSessionData.pesoDrops + pesos;
            StartCoroutine(CreatePesoDropNotification(pesos, 0.5f));
        }

        //deal with XP
        //how much xp
        int xp = (int)Random.Range(xpMin, xpMax);

        //only adventurers that are not dead get xp
        GameObject[] players = GameObject.FindGameObjectsWithTag("Adventurer");
        for (int i = 0; i < players.Length; i++)
        {
            // Each object tagged Adventurer must carry an Adventurer component, or this is null
            // and the next line throws.
            Adventurer adv = players[i].GetComponent<Adventurer>();
            if (adv.currentStats.characterState != CharacterState.dead)
            {
                adv.incXP(xp);
            }
        }
    }

    /// <summary>
    /// StartCoroutine runs this up to its first yield at once, so isCool is false before any other
    /// waiting notice resumes.
    /// </summary>
    IEnumerator DropCooldown()
    {
        isCool = false;
        yield return new WaitForSeconds(coolTimer);
        isCool = true;
    }
}
