/*
 * Runs the lobby screen. On Start it hides the character select group, fills the four campfire
 * slots from GameManager's occupancy flags, and builds the character select buttons. Adventurer
 * dummies come from getDummy, which instantiates a Resources prefab per adventurer type. Campfire
 * dummies are stored on their CampfireUI so they can be replaced one at a time. The character
 * select dummy is tagged "delete" so the parameterless clearDummy can sweep it away. playClicked
 * refuses to leave for Town until at least one slot is occupied.
 */
using UnityEngine;

public class LobbyMenuController : MonoBehaviour
{
    public string charSelectDummyName;
    public AdventurerType charSelectAdventurerType;
    public AdventurerPosition adventurerPositionChosen;
    public AdventurerType recentlyChosenType;
    public bool isChangeAdventurer;
    /// <summary>
    /// The four campfire slots match GameManager slot indices 0 to 3 and AdventurerPosition zero to
    /// three.
    /// </summary>
    public CampfireUI campfireUI0;
    public CampfireUI campfireUI1;
    public CampfireUI campfireUI2;
    public CampfireUI campfireUI3;
    public CanvasGroup cg;
    public CanvasGroup cgCharacterSelect;
    public GameObject leftCamMarker;
    public GameObject rightCamMarker;
    /// <summary>
    /// Marks where createCharSelectDummy places its dummy, apart from the campfire positions.
    /// </summary>
    public GameObject charSelectDummy;

    private static LobbyMenuController _instance;

    public static LobbyMenuController Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = FindObjectOfType<LobbyMenuController>();
            }

            return _instance;
        }
    }

    void Start()
    {
        // Zero alpha with raycasts blocked off hides the character select panel and keeps it from
        // taking clicks until something shows it.
        cgCharacterSelect.alpha = 0;
        cgCharacterSelect.blocksRaycasts = false;
        intializeCampfireAdventurers();

        initializeCharacterSelect();
    }


    void intializeCampfireAdventurers()
    {
        //check each variable if occupied - if so update
        if (GameManager.Instance.adventurerSlotOccupied[0] == 1)
        {
            // Slot 0 reads GameManager.adventurer and slots 1 to 3 read adventurer1 to
            // adventurer3; a flag of 1 marks a slot filled, and any other value empties it.
            campfireUI0.setOccupied(GameManager.Instance.adventurer);
            createDummy(campfireUI0, GameManager.Instance.adventurer.adventurerType);
        }
        else
        {
            campfireUI0.setEmpty();
        }

        if (GameManager.Instance.adventurerSlotOccupied[1] == 1)
        {
            campfireUI1.setOccupied(GameManager.Instance.adventurer1);
            createDummy(campfireUI1, GameManager.Instance.adventurer1.adventurerType);
        }
        else
        {
            campfireUI1.setEmpty();
        }

        if (GameManager.Instance.adventurerSlotOccupied[2] == 1)
        {
            campfireUI2.setOccupied(GameManager.Instance.adventurer2);
            createDummy(campfireUI2, GameManager.Instance.adventurer2.adventurerType);
        } else
        {
            campfireUI2.setEmpty();
        }

        if (GameManager.Instance.adventurerSlotOccupied[3] == 1)
        {
            campfireUI3.setOccupied(GameManager.Instance.adventurer3);
            createDummy(campfireUI3, GameManager.Instance.adventurer3.adventurerType);
        }
        else
        {
            campfireUI3.setEmpty();
        }
    }


    public void initializeCharacterSelect()
    {
        //first add an empty char select
        CharacterSelectController.Instance.addEmptyCharacterSelectButton();

        // The empty button is added before this loop, so it comes first, followed by one button
        // per owned type in adventurersOwned order.
        foreach (AdventurerType at in GameManager.Instance.adventurersOwned)
        {
            //pass down the adven type - in controller loop through and addem
            CharacterSelectController.Instance.addCharacterSelectButton(at);
        }
    }

    public void clearDummy(AdventurerType _at, CampfireUI _campfireUI)
    {

        // Destroys whatever dummy getDummy last recorded on this campfire, so createDummy never
        // leaves two models on one slot.
        Destroy(_campfireUI.dummy);
    }

    public void clearDummy()
    {
        print("clear character select dummy");
        // Catches every object tagged "delete", which includes each dummy made by
        // createCharSelectDummy.
        GameObject[] gos = GameObject.FindGameObjectsWithTag("delete");

        foreach (GameObject go in gos)
        {
            Destroy(go);
        }
    }


    public void createDummy(CampfireUI _campfireUI, AdventurerType _adventurerType)
    {
        print("adventurer type:" + _adventurerType);
        // Returning here, before the clear step, leaves any dummy already on the campfire in place
        // when the type is Empty.
        if (_adventurerType == AdventurerType.Empty)
        {
            return;
        }
        //first remove it
        clearDummy(_adventurerType, _campfireUI);

        //generate the prefab
        GameObject dummyTemp = getDummy(_adventurerType, _campfireUI);

        //positioning
        dummyTemp.transform.position = _campfireUI.dummyPosition.transform.position;


    }

    //the character select dummy position is different
    public void createCharSelectDummy(AdventurerType adventurerType)
    {
        //format the name
        charSelectDummyName = GameManager.Instance.formalAdventurerName(adventurerType);
        // Records the name and type of the dummy now shown in character select.
        charSelectAdventurerType = adventurerType;

        // A null campfire keeps getDummy from attaching this dummy to any slot, so the "delete"
        // tag is the only handle for removing it later.
        GameObject dummyTemp = getDummy(adventurerType, null);

        dummyTemp.transform.position = charSelectDummy.transform.position;
        dummyTemp.tag = "delete";
    }

    GameObject getDummy(AdventurerType adventurerType, CampfireUI _campfireUI)
    {
        GameObject go = null;


        // Each of the five named types maps to its own prefab name; any other type, Empty
        // included, leaves go null.
        switch (adventurerType)
        {
            case AdventurerType.AdventureSeekerConnor:
                go = (GameObject)Instantiate(Resources.Load("Adventure Seeker Connor Dummy"));
                break;
            case AdventurerType.SorceressZakira:
                go = (GameObject)Instantiate(Resources.Load("Sorceress Zakira Dummy"));
                break;
            case AdventurerType.TwistedWizard:
                go = (GameObject)Instantiate(Resources.Load("Twisted Wizard Dummy"));
                break;
            case AdventurerType.WhiteTiger:
                go = (GameObject)Instantiate(Resources.Load("White Tiger Dummy"));
                break;
            case AdventurerType.ScottGradog:
                go = (GameObject)Instantiate(Resources.Load("Scott Gradog Dummy"));
                break;
        }


        // Only campfire dummies are remembered, which is what the two-argument clearDummy
        // destroys.
        if (_campfireUI != null)
        {
            _campfireUI.dummy = go;
        }

        return go;
    }



    /// <summary>
    /// The single &amp; operators evaluate all four flags; the party counts as empty only when
    /// every slot reads 0.
    /// </summary>
    public void playClicked()
    {
        //can't leave without an adventurer in the party
        if (GameManager.Instance.adventurerSlotOccupied[0] == 0 & GameManager.Instance.adventurerSlotOccupied[1] == 0 & GameManager.Instance.adventurerSlotOccupied[2] == 0 & GameManager.Instance.adventurerSlotOccupied[3] == 0)
        {
            Debug.Log("Cant leave - dont have an adventurer in party");
            return;
        }

        // The click sound and the scene load to Town happen only after the party check passes.
        AudioManager.Instance.playClip(AudioClip.click);
        GameManager.Instance.CallLoadSceneNow("Town", true);
    }
    public void newClicked()
    {
        print("New clicked");
    }
    /// <summary>
    /// Positions with no matching case fall to default and return null.
    /// </summary>
    public CampfireUI getCampfireUI(AdventurerPosition ap)
    {
        switch (ap)
        {
            case AdventurerPosition.zero:
                return campfireUI0;
            case AdventurerPosition.one:
                return campfireUI1;
            case AdventurerPosition.two:
                return campfireUI2;
            case AdventurerPosition.three:
                return campfireUI3;
            default:
                return null;
        }
    }
    public void adventurer1Clicked()
    {
    }
    public void adventurer2Clicked()
    {
    }
    public void adventurer3Clicked()
    {
    }
    public void adventurer4Clicked()
    {
    }
}
