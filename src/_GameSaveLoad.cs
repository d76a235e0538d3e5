/*
 * Keeps the player's progress in an XML file in the app's persistent data folder. Start asks the
 * auction manager to check the version and load a server message, sets the file path, creates an
 * empty UserData and schedules load. load reads the file, deserializes it and copies each field
 * into the game, adventurer, NPC, quest, inventory, audio and inbox managers; with no file, it
 * sets up a first adventurer and a guest name instead. save gathers the same state back into
 * myData, serializes it with XmlSerializer over UTF-8, and writes it through the shared _data
 * string. When the app quits, it saves.
 */
using UnityEngine;
using System.IO;
using System;
using System.Text;
using System.Xml.Serialization;
using System.Xml;

public class _GameSaveLoad : MonoBehaviour {
	//This variable is used to simply show the GUI
	public bool showGUI =false;
	//This variable is used to store the location of the storing directory
	private string _FileLocation;
	//This variable is used to store the name of the xml file in this instance
	private string _FileName;
	//variable to controll the first load
	public bool isInit;
	//Variable to check if the File is found
	public bool isFileFound;
	//Set when a save file is there but can't be read, so that it is not overwritten
	public bool isFileUnreadable;
	/// <summary>
	/// The in-memory save record: save overwrites its fields from the managers, and load replaces
	/// it whenever the file held any text.
	/// </summary>
	public UserData myData;	

	private string _PlayerName;

	//Auxiliar holding variable
	private string _data;


	static _GameSaveLoad _instance;
	
	public static _GameSaveLoad Instance
	{
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<_GameSaveLoad>();
			}
			return _instance;
		}
	}

	//Here we load our xml at the start of the game
	void Start ()
	{
		ItemAuctionManager.Instance.VerifyLatestVersion();
		ItemAuctionManager.Instance.LoadServerMessage();

		_FileLocation = Application.persistentDataPath;
		_FileName = "ToD_Data_v0.1.0.xml";
		
		myData = new UserData();

		
		this.Invoke("load", 0f);
	}
	
	public void clearPrefs()
	{
		
		PlayerPrefs.DeleteAll();
	}

	public void save()
	{
        GameManager.Instance.TemplatizeAdventurers();

        Debug.Log("Saving Game to:" + Application.persistentDataPath);
		myData._iUser.adventurerTemplates = AdventurerManager.Instance.adventurerTemplates;
		// The cast drops any fractional part, so 12.9 pesos would be stored as 12.
		myData._iUser.pesos = (int)GameManager.Instance.pesos;
		myData._iUser.currentTownMap= GameManager.Instance.currentTownMap;
		myData._iUser.previousTownMap = GameManager.Instance.previousTownMap;
		myData._iUser.adventurerSlotOccupied = GameManager.Instance.adventurerSlotOccupied;
		myData._iUser.adventurerTypeOccupied = GameManager.Instance.adventurerTypeOccupied;
		myData._iUser.adventurersOwned = GameManager.Instance.adventurersOwned;
		myData._iUser.itemsOwned = InventoryManager.Instance.itemsOwned;
		myData._iUser.equipmentsOwned = InventoryManager.Instance.equipmentsOwned;
		myData._iUser.weaponsOwned = InventoryManager.Instance.weaponsOwned;
		myData._iUser.NPCsMet = NPCManager.Instance.NPCsMet;
		myData._iUser.enemyKillCounter = GameManager.Instance.enemyKillCounter;
		myData._iUser.battleCompletedCounter = GameManager.Instance.battleCompletedCounter;
		myData._iUser.itemCollectedCounter = GameManager.Instance.itemCollectedCounter;
		myData._iUser.questCompleteCounter = GameManager.Instance.questCompleteCounter;
		myData._iUser.battleMapSeen = GameManager.Instance.battleSeen;
		myData._iUser.questNotifiedCounter = GameManager.Instance.questNotifiedCounter;
        myData._iUser.acceptedQuests = QuestManager.Instance.acceptedQuests;
        myData._iUser.soundLevel = AudioManager.Instance.soundLevel;
        myData._iUser.musicLevel = AudioManager.Instance.musicLevel;
        myData._iUser.guestUserName = GameManager.Instance.steamUserName;
        myData._iUser.pesosInbox = InboxController.Instance.pesosInbox;
        myData._iUser.weaponInbox = InboxController.Instance.weaponInbox;
        // _data carries the XML text from serialization to CreateXML, which writes it out.
        _data = SerializeObject(myData);
		CreateXML();
		}

    public void GenerateGuestID()
    {
        // Time plus a random number from 0 to 999: at 14:05:09 with a roll of 42, the name is
        // "Guest_14050942".
        GameManager.Instance.steamUserName = "Guest_" + DateTime.Now.ToString("HHmmss") + UnityEngine.Random.Range(0, 1000);
    }
	
	public void load()
	{
        LoadXML();
        // No readable file means a new game: nothing is copied from myData and isInit is left as
        // it was.
        if (!isFileFound)
        {
            GameManager.Instance.delayedFirstAdventurer();
            Debug.Log("Turning Steam User Name into a Guest ID");
            GenerateGuestID();
            return;
        }

        // An empty file keeps the fresh UserData made in Start, so the copies below take its
        // defaults.
        if (_data.ToString() != string.Empty)
        {
            myData = (UserData)DeserializeObject(_data);
        }

        AdventurerManager.Instance.adventurerTemplates = myData._iUser.adventurerTemplates;
        GameManager.Instance.pesos = myData._iUser.pesos;
        GameManager.Instance.currentTownMap = myData._iUser.currentTownMap;
        GameManager.Instance.previousTownMap = myData._iUser.previousTownMap;
        GameManager.Instance.adventurerTypeOccupied = myData._iUser.adventurerTypeOccupied;
        GameManager.Instance.adventurersOwned = myData._iUser.adventurersOwned;

        // Each of the four slots is restored only when its flag is 1, with its stored type turned
        // into a name by formalAdventurerName before addAdventurer; the stored slot arrays must
        // have at least four entries.
        if (myData._iUser.adventurerSlotOccupied[0] == 1)
        {
            GameManager.Instance.adventurerSlotOccupied[0] = 1;
            GameManager.Instance.addAdventurer(AdventurerPosition.zero, GameManager.Instance.formalAdventurerName(myData._iUser.adventurerTypeOccupied[0]));
        }

        if (myData._iUser.adventurerSlotOccupied[1] == 1)
        {
            GameManager.Instance.adventurerSlotOccupied[1] = 1;
            GameManager.Instance.addAdventurer(AdventurerPosition.one, GameManager.Instance.formalAdventurerName(myData._iUser.adventurerTypeOccupied[1]));
        }

        if (myData._iUser.adventurerSlotOccupied[2] == 1)
        {
            GameManager.Instance.adventurerSlotOccupied[2] = 1;
            GameManager.Instance.addAdventurer(AdventurerPosition.two, GameManager.Instance.formalAdventurerName(myData._iUser.adventurerTypeOccupied[2]));
        }

        if (myData._iUser.adventurerSlotOccupied[3] == 1)
        {
            GameManager.Instance.adventurerSlotOccupied[3] = 1;
            GameManager.Instance.addAdventurer(AdventurerPosition.three, GameManager.Instance.formalAdventurerName(myData._iUser.adventurerTypeOccupied[3]));
        }

        NPCManager.Instance.NPCsMet = myData._iUser.NPCsMet;
        GameManager.Instance.enemyKillCounter = myData._iUser.enemyKillCounter;
        GameManager.Instance.battleCompletedCounter = myData._iUser.battleCompletedCounter;
        GameManager.Instance.itemCollectedCounter = myData._iUser.itemCollectedCounter;
        GameManager.Instance.questCompleteCounter = myData._iUser.questCompleteCounter;
        GameManager.Instance.battleSeen = myData._iUser.battleMapSeen;
        GameManager.Instance.questNotifiedCounter = myData._iUser.questNotifiedCounter;
        QuestManager.Instance.acceptedQuests = myData._iUser.acceptedQuests;
        print("LOADED");
        InventoryManager.Instance.LoadInventory();
        AudioManager.Instance.soundLevel = myData._iUser.soundLevel;
        AudioManager.Instance.musicLevel = myData._iUser.musicLevel;
        // Runs after both levels are assigned, so it applies the loaded values.
        AudioManager.Instance.setLevels();
        GameManager.Instance.steamUserName = myData._iUser.guestUserName;
        
        // An empty name and a null name both get a fresh guest ID.
        if (GameManager.Instance.steamUserName == string.Empty)
        {
            GenerateGuestID();
        }

        if (GameManager.Instance.steamUserName == null)
        {
            GenerateGuestID();
        }

        InboxController.Instance.pesosInbox = myData._iUser.pesosInbox;
        InboxController.Instance.weaponInbox = myData._iUser.weaponInbox;

        /* ####################################################################
         * Correcting Special Maps
         * #################################################################### */

        if (GameManager.Instance.currentTownMap == TownMap.BellyOfTheBeast)
        {
            // A save made in BellyOfTheBeast or ImperialPalace resumes in Ranalong;
            // previousTownMap keeps its loaded value.
            GameManager.Instance.currentTownMap = TownMap.Ranalong;
        }

        if (GameManager.Instance.currentTownMap == TownMap.ImperialPalace)
        {
            GameManager.Instance.currentTownMap = TownMap.Ranalong;
        }

            // Reached only after a load from an existing file.
            isInit = true;
	}

    string UTF8ByteArrayToString(byte[] characters)
    {

        // This encoding replaces invalid byte sequences with a replacement character and does not
        // throw.
        UTF8Encoding encoding = new UTF8Encoding();
        string constructedString = encoding.GetString(characters);
        return (constructedString);
    }

    byte[] StringToUTF8ByteArray(string pXmlString)
    {
        UTF8Encoding encoding = new UTF8Encoding();
        byte[] byteArray = encoding.GetBytes(pXmlString);
        return byteArray;
    }

    // Here we serialize our UserData object of myData
    string SerializeObject(object pObject)
    {
        string XmlizedString = null;
        MemoryStream memoryStream = new MemoryStream();
        XmlSerializer xs = new XmlSerializer(typeof(UserData));
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
        xs.Serialize(xmlTextWriter, pObject);
        // BaseStream is the same MemoryStream passed to the writer, cast back so that its bytes
        // can be read.
        memoryStream = (MemoryStream)xmlTextWriter.BaseStream;
        XmlizedString = UTF8ByteArrayToString(memoryStream.ToArray());
        return XmlizedString;
    }

    // Here we deserialize it back into its original form
    object DeserializeObject(string pXmlizedString)
    {
        XmlSerializer xs = new XmlSerializer(typeof(UserData));
        // The text is turned back into UTF-8 bytes so that XmlSerializer can read it from a
        // stream; malformed XML makes Deserialize throw InvalidOperationException, which passes
        // out of load.
        MemoryStream memoryStream = new MemoryStream(StringToUTF8ByteArray(pXmlizedString));
        XmlTextWriter xmlTextWriter = new XmlTextWriter(memoryStream, Encoding.UTF8);
        return xs.Deserialize(memoryStream);
    }

	//Here we create the XML File into the directory
	void CreateXML()
	{
		// Within this class, only LoadXML sets this flag, so a save made before any load attempt
		// writes normally.
		if (isFileUnreadable) return;
		StreamWriter writer;
		FileInfo t = new FileInfo(_FileLocation+"/"+ _FileName);
		if(!t.Exists)
		{
			// CreateText creates the file or truncates an existing one, so both branches replace
			// its contents with _data.
			writer = t.CreateText();
		}
		else
		{
			writer = t.CreateText();
		}
		writer.Write(_data);
		writer.Close();
		
	}
	
	//Here we load the xml file from the directory
	void LoadXML()
	{
		// Any read error counts as no save and _data keeps its earlier value; a file that is there
		// but can't be read (locked, for one) is also kept from CreateXML.
		try 
		{
			StreamReader r = File.OpenText(_FileLocation+"/"+ _FileName);
			string _info = r.ReadToEnd();
			r.Close();
			_data=_info;	
			isFileFound=true;
			Debug.Log("File Read Success");
		} 
		catch (Exception e)
		{
			isFileFound =false;
			// A FileNotFoundException or DirectoryNotFoundException leaves the flag false, while
			// any other failure, such as an IOException from a locked file, sets it.
			isFileUnreadable = !(e is FileNotFoundException || e is DirectoryNotFoundException);
			Debug.Log("Save File Not Found.");
		}
	}

	private void OnApplicationQuit()
	{
        BazaarCanvasController bazaar = BazaarCanvasController.Instance;

        // With the bazaar open and a weapon in its box, WeaponBoxClicked runs before save, so its
        // effect is included in what is written.
        if (bazaar.isOpen && bazaar.weaponInBox != null)
        {
            bazaar.WeaponBoxClicked();
        }

        save();
	}
}
