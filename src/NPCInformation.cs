using System;
using System.Collections.Generic;
using UnityEngine;

[System.Serializable]//All variables will show in inspector as matching
public class NPCInformation{

	public string NPCname;
	public string NPCProfession;

	//Amity level is how much the player likes the NPC.
	public int amity;

	[Tooltip("Should we show this NPC during daytime?")]
	public bool showAtDay;
	[Tooltip("Should we show this NPC during nighttime?")]
	public bool showAtNight;

	//Talk
	public bool includeTalk;
	/// <summary>
	/// Stored as a float while amity is an int, so comparisons mix the two types.
	/// </summary>
	public float talkAmityRequired;

	//Shop
	public bool includeShop;
	public float shopAmityRequired;

	//Craft
	public bool includeCraft;
	public float craftAmityRequired;

	//Gift
	public bool includeGift;
	public float giftAmityRequired;


	/// <summary>
	/// Each greeting is keyed by an amityLevel, so one NPC can greet differently as friendship
	/// grows.
	/// </summary>
	public List<NPCGreeting> greetings;
}

[System.Serializable]
public class NPCGreeting{
	//Friendiness is how much the player likes the NPC.
	public amityLevel amityLevel;
	public string greeting;
}
