using System.Collections.Generic;

/// <summary>
/// The save file's content, written and read as XML by _GameSaveLoad. A new one holds a new game:
/// Adventure Seeker Connor in slot 0 and owned, the AudioManager's starting levels and empty lists.
/// </summary>
public class UserData
{
    public User _iUser = new User();

    /// <summary>
    /// XmlSerializer reads a save into a User of its own, so these values never add to a loaded
    /// one.
    /// </summary>
    public UserData()
    {
        _iUser.adventurerSlotOccupied[0] = 1;
        _iUser.adventurerTypeOccupied[0] = AdventurerType.AdventureSeekerConnor;
        _iUser.adventurersOwned.Add(AdventurerType.AdventureSeekerConnor);
        _iUser.soundLevel = AudioManager.Instance.soundLevel;
        _iUser.musicLevel = AudioManager.Instance.musicLevel;
    }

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
