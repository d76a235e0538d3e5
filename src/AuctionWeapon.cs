using System;

/// <summary>
/// A weapon listed in the bazaar, as the game server stores and answers it. Flat, because
/// ItemAuctionManager splits the server's answer on '{': the weapon's fields and its ItemStat sit
/// beside the listing's. cost is the asking price, weaponCost the weapon's own cost. Names and
/// icon paths travel with "|" in place of apostrophes.
/// </summary>
[Serializable]
public class AuctionWeapon
{
    public int cost;
    public string name;
    public string icon;
    public string userName;
    public string UniqueID;

    public int ID;
    public string description;
    public float weaponCost;
    public ItemGrade itemGrade;
    public SlotType slotType;
    public WeaponType weaponType;

    public float accPerc, atkMin, atkMax, crit, def, cp, mpPerc, piercePerc, hpPerc, blockPerc,
        crushPerc, dodgePerc, expBonus, generation, hpValue, mpValue;

    public Weapon CreateWeapon(AuctionWeapon aw)
    {
        Weapon weapon = new Weapon();
        weapon.ID = aw.ID;
        weapon.name = aw.name.Replace("|", "'");
        weapon.description = aw.description;
        weapon.icon = aw.icon.Replace("|", "'");
        weapon.cost = aw.weaponCost;
        weapon.itemGrade = aw.itemGrade;
        weapon.slotType = aw.slotType;
        weapon.weaponType = aw.weaponType;
        weapon.itemStat = new ItemStat
        {
            accPerc = aw.accPerc, atkMin = aw.atkMin, atkMax = aw.atkMax, crit = aw.crit, def = aw.def,
            cp = aw.cp, mpPerc = aw.mpPerc, piercePerc = aw.piercePerc, hpPerc = aw.hpPerc,
            blockPerc = aw.blockPerc, crushPerc = aw.crushPerc, dodgePerc = aw.dodgePerc,
            expBonus = aw.expBonus, generation = aw.generation, hpValue = aw.hpValue, mpValue = aw.mpValue
        };
        return weapon;
    }

    /// <summary>
    /// A new listing of the player's weapon at that price; the server gives its UniqueID.
    /// </summary>
    public AuctionWeapon CreateAuctionItem(Weapon weapon, int _cost)
    {
        ItemStat s = weapon.itemStat;
        return new AuctionWeapon
        {
            cost = _cost,
            name = weapon.name.Replace("'", "|"),
            icon = weapon.icon.Replace("'", "|"),
            userName = GameManager.Instance.steamUserName,
            ID = weapon.ID,
            description = weapon.description,
            weaponCost = weapon.cost,
            itemGrade = weapon.itemGrade,
            slotType = weapon.slotType,
            weaponType = weapon.weaponType,
            accPerc = s.accPerc, atkMin = s.atkMin, atkMax = s.atkMax, crit = s.crit, def = s.def,
            cp = s.cp, mpPerc = s.mpPerc, piercePerc = s.piercePerc, hpPerc = s.hpPerc,
            blockPerc = s.blockPerc, crushPerc = s.crushPerc, dodgePerc = s.dodgePerc,
            expBonus = s.expBonus, generation = s.generation, hpValue = s.hpValue, mpValue = s.mpValue
        };
    }
}
