/*
 * Applies a consumed item's stat boosts to an adventurer, then removes the item from the
 * inventory, closes single-instance menus and registers the item's cooldown with BattleManager.
 */
using System.Collections;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class ConsumableItemManager : MonoBehaviour {
    private static ConsumableItemManager _instance;
	public static ConsumableItemManager Instance {
		get {
			if (_instance == null){
				_instance = GameObject.FindObjectOfType<ConsumableItemManager>();
			}
			return _instance;
		}
	}
    /// <summary>
    /// Each nonzero boost is applied on its own, so an item with both a flat and a percentage HP
    /// boost heals twice and shows two numbers.
    /// </summary>
    public void ConsumeItem(Item item, Adventurer adventurer) {
        #region HEALTH POINTS
        if (item.boostHP != 0) {
            adventurer.incHP(item.boostHP, false, true);
            StartCoroutine(CallHealVisual(adventurer.transform.position, item.boostHP));
        }
        if (item.boostMP != 0) {
            adventurer.incMP(item.boostMP, false);
            StartCoroutine(CallSPVisuals(adventurer.transform.position, item.boostMP));
        }
        if (item.boostHPPerc != 0) {
            // Percent boosts are whole numbers: boostHPPerc 25 on hpMax 200 gives 200 * 0.25 = 50
            // HP.
            float num = adventurer.currentStats.hpMax * (item.boostHPPerc * 0.01f);
            adventurer.incHP(num, false, true);
            StartCoroutine(CallHealVisual(adventurer.transform.position, num));
        }
        if (item.boostMPPerc != 0) {
            float num = adventurer.currentStats.mpMax * (item.boostMPPerc * 0.01f);
            adventurer.incMP(num, false);
            StartCoroutine(CallSPVisuals(adventurer.transform.position, num));
        }
        #endregion
        adventurer.adventurerController.setAnimation(Animation.potion, true);
        InventoryManager.Instance.RemoveItem(item.itemType, item.ID);
        GameManager.Instance.ClearSingleInstanceMenus();
        BattleManager.Instance.AddCooldownItem(item);
    }
    /// <summary>
    /// The position is captured when the item is used, so the number appears there a second later
    /// even if the adventurer has moved.
    /// </summary>
    private IEnumerator CallHealVisual(Vector3 position, float amount) {
        yield return new WaitForSeconds(1f);
        UIManager.Instance.HealVisuals(position, amount);
    }
    private IEnumerator CallSPVisuals(Vector3 position, float amount) {
        yield return new WaitForSeconds(1f);
        UIManager.Instance.SPVisuals(position, amount);
    }
}
