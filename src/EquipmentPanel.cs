/*
 * Drives an equipment panel for one adventurer. setAdventurer stores the adventurer, shows its
 * formal name and a sprite loaded from Resources under that name plus " Icon", and asks each
 * weapon2 slot under the panel to run its second-weapon check. setStatTexts reads the stored
 * adventurer, so it must come after setAdventurer. ClearPanel sets every slot under the panel back
 * to empty.
 */
using UnityEngine;
using UnityEngine.UI;

public class EquipmentPanel : MonoBehaviour {

	public InventorySlot helmetSlot, armorSlot;
	public InventorySlot hand1Slot, hand2Slot;

	public InventorySlot beltSlot;
	public InventorySlot necklaceSlot;

	public InventorySlot ring1Slot, ring2Slot;
	public InventorySlot gloveSlot;
	public InventorySlot bootSlot;

	public Adventurer adventurer;

	public Text adventurerName;
	public Image adventurerIcon;
	public Text atk,def,crit,cp,hpPerc,spPerc,accPerc,crushPerc,piercePerc,dodgePerc,blockPerc,generation,expBonus,level;

	public void setAdventurer(Adventurer _adventurer)
	{
		this.adventurer = _adventurer;
		string storedName = GameManager.Instance.formalAdventurerName (this.adventurer.adventurerType);
		// For a formal name N, the sprite is looked up at the Resources path "N Icon".
		string iconName = storedName + " Icon";

		adventurerName.text = storedName;
		// Resources.Load returns null when no sprite exists at that path, which leaves the icon
		// blank.
		adventurerIcon.sprite = Resources.Load<Sprite> (iconName);

		// GetComponentsInChildren also searches the panel's own GameObject, and by default it
		// skips inactive children.
		InventorySlot[] slotToCheck = this.gameObject.GetComponentsInChildren<InventorySlot>();
		foreach(var s in slotToCheck){
			if(s.slotType == SlotType.weapon2){
				s.checkSecondWeaponSlot ();
			}
		}
	}

    public void ClearPanel()
    {
        InventorySlot[] slotsToClear = this.gameObject.GetComponentsInChildren<InventorySlot>();
        foreach(var slot in slotsToClear)
        {
            // Only active slots are found, so a hidden slot keeps its old state.
            slot.changeState(SlotState.empty);
        }
    }
	
	public void setStatTexts(){

		// The attack range shows as min-max, so atkMin 5 and atkMax 9 give "5-9".
		atk.text = adventurer.currentStats.atkMin.ToString () + "-" + adventurer.currentStats.atkMax.ToString ();
		crit.text = adventurer.currentStats.crit.ToString () + "%";
		def.text = adventurer.currentStats.def.ToString ();
		cp.text = "x" + adventurer.currentStats.cp.ToString ();

		// hpPerc and spPerc show hpMax and mpMax as plain numbers, with no percent sign.
		hpPerc.text = adventurer.currentStats.hpMax.ToString ();
		spPerc.text = adventurer.currentStats.mpMax.ToString ();
		accPerc.text = adventurer.currentStats.accPerc.ToString () + "%";
		crushPerc.text = adventurer.currentStats.crushPerc.ToString () + "%";
		piercePerc.text = adventurer.currentStats.piercePerc.ToString () + "%";
		dodgePerc.text = adventurer.currentStats.dodgePerc.ToString () + "%";
		blockPerc.text = adventurer.currentStats.blockPerc.ToString () + "%";
		generation.text = adventurer.currentStats.generation.ToString();
		expBonus.text = adventurer.currentStats.expBonus.ToString();

		 // Adding string.Empty turns xpLevel into text. The level comes from baseStats, while
		 // every other field here comes from currentStats.
		 level.text = adventurer.baseStats.xpLevel + string.Empty; 
	}
}
