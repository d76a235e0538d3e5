using System.Collections.Generic;

/// <summary>
/// The save file's content, written and read as XML by _GameSaveLoad. A new one is an empty save:
/// four empty party slots and empty lists.
/// </summary>
public class UserData
{
    public User _iUser = new User();

    public class User
    {
        public List<AdventurerTemplate> adventurerTemplates = new List<AdventurerTemplate>();
        public int pesos;
        public TownMap currentTownMap;
        public TownMap previousTownMap;
        public int[] adventurerSlotOccupied = new int[4];
        public AdventurerType[] adventurerTypeOccupied = new AdventurerType[4];
        public List<AdventurerType> adventurersOwned = new List<AdventurerType>();
        public List<Item> itemsOwned = new List<Item>();
        public List<Weapon> weaponsOwned = new List<Weapon>();
        public List<Equipment> equipmentsOwned = new List<Equipment>();
        public List<string> NPCsMet = new List<string>();
        public List<Counter> enemyKillCounter = new List<Counter>();
        public List<BattleMap> battleCompletedCounter = new List<BattleMap>();
        public List<Counter> itemCollectedCounter = new List<Counter>();
        public List<Counter> questCompleteCounter = new List<Counter>();
        public List<BattleMap> battleMapSeen = new List<BattleMap>();
        public List<int> questNotifiedCounter = new List<int>();
        public List<Quest> acceptedQuests = new List<Quest>();
        public float soundLevel;
        public float musicLevel;
        public string guestUserName;
        public List<InboxPesos> pesosInbox = new List<InboxPesos>();
        public List<Weapon> weaponInbox = new List<Weapon>();
    }
}
