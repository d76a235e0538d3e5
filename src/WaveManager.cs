/*
 * Holds a scene-wide singleton, found lazily with FindObjectOfType and then cached, whose public
 * fields are lists of waves, one per named area. Each list starts empty, and the class only stores
 * the lists, with no code that reads them or chooses among them.
 */
using System.Collections.Generic;
using UnityEngine;

public class WaveManager : MonoBehaviour
{

	static WaveManager _instance;

	public static WaveManager Instance
	{
		get {
			if (_instance == null) {
				_instance = FindObjectOfType<WaveManager>();
			}
			return _instance;
		}
	}

    public List<Wave> TomatoBattlefieldWaves = new List<Wave>();

    public List<Wave> RailroadJunctionWaves = new List<Wave>();

    public List<Wave> BlueberryGardens = new List<Wave>();

    public List<Wave> BloodboundPathway = new List<Wave>();

    public List<Wave> ShrineOfBones = new List<Wave>();

    public List<Wave> DeveloperTestArea = new List<Wave>();

    public List<Wave> TravelersShortcut = new List<Wave>();

    public List<Wave> FearedOblivion = new List<Wave>();

    public List<Wave> SpikedOutskirts = new List<Wave>();

    public List<Wave> ChiefsTent = new List<Wave>();

    public List<Wave> StrangeSwamp = new List<Wave>();

    public List<Wave> LurkingSwamp = new List<Wave>();

    public List<Wave> ToadKingdomEntrance = new List<Wave>();
}
