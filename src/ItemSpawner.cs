/*
 * Turns the drops recorded in GameManager's battleSessionData into physical pickups.
 * ProcessItemDrops walks the weapon, item and equipment lists in that order and calls SpawnItem
 * for each entry. SpawnItem loads the "ItemPickup" prefab, places it at spawnerLocation, pushes it
 * with a random force and passes it the item type and ID.
 */
using UnityEngine;

public class ItemSpawner : MonoBehaviour {

    private static ItemSpawner _instance;

    public GameObject spawnerLocation;

    public static ItemSpawner Instance
    {
        get
        {
            // The scene is searched only until an ItemSpawner is found and cached; if none exists,
            // the search repeats on every access.
            if (_instance == null)
            {
                _instance = FindObjectOfType<ItemSpawner>();
            }

            return _instance;
        }
    }



    public void ProcessItemDrops()
    {
        SessionData sd = GameManager.Instance.battleSessionData;
        // first weapons
        for (int i = 0; i < sd.weaponDrops.Count; i++)
        {
            SpawnItem(sd.weaponDrops[i].itemType, sd.weaponDrops[i].ID);
        }
        // item
        for (int i = 0; i < sd.itemDrops.Count;i++)
        {
            SpawnItem(sd.itemDrops[i].itemType, sd.itemDrops[i].ID);
        }
        //equipment
        for (int i = 0; i < sd.equipmentDrops.Count; i++)
        {
            SpawnItem(sd.equipmentDrops[i].itemType, sd.equipmentDrops[i].ID);
        }

    }

    public void SpawnItem(ItemType itemType, int ID)
    {
        GameObject pickupObj = (GameObject)Instantiate(Resources.Load("ItemPickup"));

        //place the prefab at the spawner
        pickupObj.transform.position = spawnerLocation.transform.position;
        //force move it
        Rigidbody rb = pickupObj.GetComponent<Rigidbody>();
        // The integer overload of Random.Range excludes its upper bound, so x runs from -50 to 49
        // and y from 0 to 29, scattering pickups sideways and upward.
        rb.AddForce(new Vector3(Random.Range(-50, 50), Random.Range(0, 30), 0));

        //pass the item to prefab
        ItemPickup itemPickup = pickupObj.GetComponent<ItemPickup>();
        itemPickup.SetItem(itemType, ID);
    }
}
