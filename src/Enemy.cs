using UnityEngine;
using System.Collections.Generic;

public class Enemy : MonoBehaviour {

	[HideInInspector] public int ID;	//UNIQUE ID PER INSTANCED ENEMY
	public string enemyCategory;	//How it matches up w/ a ScriptableObject - 
	public BattleGridPositionExact battleGridPositionExact;
	public string title;    //May not need this, since the YAML becomes the definition for the enemy being adopted.
    public string projectilePrefabName;	//Extra: So we can load different projectiles if this enemy is ranged.

    public Stats baseStats;
	public Stats currentStats;
	
	public EnemyCanvas enemyCanvas;
	public EnemyController enemyController;
    public BuffPanel buffPanel;

    public EnemyType enemyType;
	public EnemySize enemySize;

	public float pesoDropsMin;
	public float pesoDropsMax = 1;
	public float xpDropsMin;
	public float xpDropsMax = 1;
	
	//Start by calculating currentStats
	void Start () 
	{
		calculateStats();
	    enemyCanvas	= GetComponentInChildren<EnemyCanvas>();
		enemyController = GetComponentInChildren<EnemyController>();
        buffPanel = GetComponentInChildren<BuffPanel>();
    }
	
	public List<ItemDrop> itemDrops = new List<ItemDrop> ();
	public List<ItemDrop> weaponDrops = new List<ItemDrop>();
	public List<ItemDrop> equipmentDrops = new List<ItemDrop> ();

    //GENERIC ENEMY HIT/DEATH - ALL ENEMIES CONDUCT THE SAME EXACT TASK.
    public void incHP (float _inc)
	{
		// The amount is cut to a whole number toward zero, so -7.8 becomes -7 and 0.9 becomes 0.
		_inc = (int)_inc;
		currentStats.hp = currentStats.hp+_inc;
		// The death check comes before the hit check, so a killing blow plays the death animation
		// and never the hit animation.
		if (currentStats.hp <= 0) 
		{
			currentStats.hp = 0;
			//Call animation thru animation controller rather than managed code to syncho state + animations effectively
			enemyController.callDeath ();
		}
		else if (_inc <= 0)
		{
			// A change of zero also counts as a hit and plays the hit animation.
			enemyController.setAnimation (Animation.hit, false);
		}
		// The canvas reads the hp that was just stored, so this call must come after the update
		// above.
		enemyCanvas.incHP (_inc);
	}

	private void calculateStats()
	{
		currentStats = baseStats;
	}
}
