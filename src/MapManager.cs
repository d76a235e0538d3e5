/*
 * Handles the map screen's buttons: closing back to the town, or choosing a town or battle map by
 * its string name. Each action plays a click sound, stores the chosen enum value on GameManager
 * and then starts the scene change. The town and close paths also hide the turnOffDuringLoad
 * objects. The battle path instead registers the map with GameManager and activates the preloaded
 * scene.
 */
using UnityEngine;

public class MapManager : MonoBehaviour
{
    private static MapManager _instance;
    public GameObject[] turnOffDuringLoad;

    public static MapManager Instance
    {
        get
        {
            // The lookup is cached once found; if no MapManager exists yet, the field stays null
            // and the scene is searched again on the next access.
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<MapManager>();
            }
            return _instance;

        }
    }

    public void Close()
    {
        AudioManager.Instance.playClip(AudioClip.click);
        GameManager.Instance.CallLoadSceneBasic("Town");
        TurnOffObjects();
    }

    private void TurnOffObjects()
    {
        // Deactivates every object in the array, which must be assigned in the Inspector.
        foreach (GameObject go in turnOffDuringLoad)
        {
            go.SetActive(false);
        }
    }

    public void loadTown(string s)
    {
        AudioManager.Instance.playClip(AudioClip.click);
        TurnOffObjects();
        BackgroundMusicManager.Instance.Restart("Town");
        // Any unmatched string falls back to EternalFarmland; note that the accepted name
        // "EternalFarmlands" ends in s while the enum member does not.
        TownMap townMap = TownMap.EternalFarmland;
        if (s == "EternalFarmlands")
        {
            townMap = TownMap.EternalFarmland;
        }
        else if (s == "TravelersRoad")
        {
            townMap = TownMap.TravelersRoad;
        }
        else if (s == "Ranalong")
        {
            townMap = TownMap.Ranalong;
        }
        // This is stored before ProcessLoad is called, so the choice is already on GameManager
        // when the load begins.
        GameManager.Instance.currentTownMap = townMap;
        LoadingManager.Instance.ProcessLoad("Town", 2);
    }

    /// <summary>
    /// Scene loader that the battle path activates after the map has been recorded.
    /// </summary>
    public PreloadSingleScene preloader;

    public void loadBattle(string s)
    {
        AudioManager.Instance.playClip(AudioClip.click);

        // Names must match exactly, including case, so "tomatobattlefield" or any unknown name
        // leaves this default of TomatoBattlefield.
        BattleMap battleMap = BattleMap.TomatoBattlefield;
        if (s == "TomatoBattlefield")
        {
            battleMap = BattleMap.TomatoBattlefield;
        }
        else if (s == "RailroadJunction")
        {
            battleMap = BattleMap.RailroadJunction;
        }
        else if (s == "BlueberryGardens")
        {
            battleMap = BattleMap.BlueberryGardens;
        }
        else if (s == "BloodboundPathway")
        {
            battleMap = BattleMap.BloodboundPathway;
        }
        else if (s == "ShrineOfBones")
        {
            battleMap = BattleMap.ShrineOfBones;
        }
        else if (s == "DeveloperTestArea")
        {
            battleMap = BattleMap.DeveloperTestArea;
        }
        else if (s == "TravelersShortcut")
        {
            battleMap = BattleMap.TravelersShortcut;
        }
        else if (s == "FearedOblivion")
        {
            battleMap = BattleMap.FearedOblivion;
        }
        else if (s == "SpikedOutskirts")
        {
            battleMap = BattleMap.SpikedOutskirts;
        }
        else if (s == "ChiefsTent")
        {
            battleMap = BattleMap.ChiefsTent;
        }
        else if (s == "LurkingSwamp")
        {
            battleMap = BattleMap.LurkingSwamp;
        }
        else if (s == "StrangeSwamp")
        {
            battleMap = BattleMap.StrangeSwamp;
        }
        else if (s == "ToadKingdomEntrance")
        {
            battleMap = BattleMap.ToadKingdomEntrance;
        }
        // The map is added and recorded before the preloaded scene is activated; unlike loadTown,
        // no objects are turned off here.
        GameManager.Instance.AddBattleScene(battleMap);
        GameManager.Instance.currentBattleMap = battleMap;
        preloader.ActivateScene();
    }
}
