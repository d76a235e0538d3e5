/*
 * Runs one enemy's battle behaviour on top of AnimationController. During player input it handles
 * mouse hover and clicks, and it also walks the enemy on at battle start, plays an attack turn and
 * returns home, and handles death. An attack runs startAttackSequence, then a melee approach or a
 * ranged projectile, then a random attack animation; the animation calls back animationOnHit to
 * apply damage through processHit, and animationComplete to send the enemy home, where ReturnHome
 * sets BattleManager.enemyStepComplete. Death begins when Enemy.incHP calls callDeath, and the
 * death animation's completion drops loot, registers the death and destroys the object after two
 * seconds.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class EnemyController : AnimationController {

	private Enemy enemy;
    private BoxCollider bc;

    public Adventurer targettedAdventurer;
	public GameObject homePosition;
    public GameObject selector;

    /// <summary>
    /// isHome is false during the entrance, the attack and the return. raycasts accepts clicks only
    /// while it is true.
    /// </summary>
    public bool isHome = true;
    public bool isDying = false;

    /// <summary>
    /// These are upper bounds in seconds. The actual waits are random between a third of each value
    /// and the full value, so the default interval gives 10 to 30 seconds.
    /// </summary>
    public float specialIdleMaxTimeInterval=30f;
    public float specialIdleMaxPlayTime = 10f;

    private bool isCrit;
    public int maxAttacks;

    /// <summary>
    /// Holds the last animation passed to setAnimationOccurred. The special idle loop reads it to
    /// decide whether it may interrupt.
    /// </summary>
    public Animation currentAnimation;

    /// <summary>
    /// Debounce flag that CoolClick clears for 0.2 seconds after an accepted click.
    /// </summary>
    bool coolClick = true;
	
	//Call parallel startup of anything being thoroughly general amongst all enemies.
	void Start () 
	{
		// Enemy and BoxCollider must sit on the same object as this component, because raycasts
		// compares each hit against bc.
		enemy = GetComponent<Enemy>();
        bc = GetComponent<BoxCollider>();
        base.Start ();
        toggleSelector(false);
        this.enemy.currentStats.inputState = InputState.waiting;
		// Sets how many attackN animations getRandomAttack may choose from.
		maxAttacks = getMaxAttacks();
        // Special idles run only for enemies whose animations include idle0.
        if (hasThisAnimation("idle0") == true)
        {
            StartCoroutine(specialIdleAnimations());
        }
    }

    private void OnEnable()
    {
        // The handler is subscribed only while the component is enabled, so a disabled enemy does
        // not hide its life bar when the battle is left.
        EventManager.OnLeaveBattle += OnLeaveBattle;
    }

    private void OnDisable()
    {
        EventManager.OnLeaveBattle -= OnLeaveBattle;
    }

    private void OnLeaveBattle()
    {
        enemy.enemyCanvas.LifebarParentObject.SetActive(false);
    }

    void Update()
    {
        // Hover and click checks happen only during the player's input phase.
        if (BattleManager.Instance.turnState == TurnState.PLAYERINPUT)
        {
            raycasts();
        }
    }

    void raycasts()
    {
        // With no main camera there is no ray to cast, so the frame is skipped.
        if (!Camera.main)
        {
            return;
        }
        Ray ray = Camera.main.ScreenPointToRay(Input.mousePosition);
        RaycastHit hit;
        // Each enemy casts its own ray every frame and compares the hit with its own collider. The
        // hovered non-boss enemy fades its bar in, and every other non-boss enemy fades its bar
        // out.
        if (Physics.Raycast(ray, out hit))
        {
            //Initiate mouse down fade-in on lifebar IF we're not a boss
            if (enemy.enemyType != EnemyType.boss)
            {
                //If we're hovered over the target
                if (hit.collider == bc)
                {
                    if (enemy.enemyCanvas.lifeBarVisible == false)
                    {
                        enemy.enemyCanvas.callFadeCanvas(1);
                    }
                }
                //If not, remove
                else if (enemy.enemyCanvas.lifeBarVisible == true)
                {
                    enemy.enemyCanvas.callFadeCanvas(0);
                }
            }
            // A click counts only on the frame the left button goes down, while this enemy is home
            // and the battle canvas allows clicks.
            if (Input.GetMouseButtonDown(0) && isHome == true && BattleCanvas.Instance.clicksEnabled == true)
            {
                //If they're this enemy, start the actions menu process
                if (hit.collider == bc)
                {
                    Debug.Log("CoolClick:" + coolClick);
                    // A second click within 0.2 seconds is dropped, so one press cannot spawn two
                    // menus.
                    if (coolClick == false)
                    {
                        return;
                    }
                    StartCoroutine(CoolClick());
                    // Existing single-instance menus are removed, and their enemies' bars
                    // unlocked, before this enemy's menu is spawned.
                    clearSingleInstanceMenus();
                    //Tell BattleManager that our current target will be this enemy. Calls adventurer selectors and actions menu conditional.
                    BattleManager.Instance.SetNewTarget(TargetType.enemy, this.gameObject);
                    GameObject actionsMenu = Instantiate(Resources.Load("Actions")) as GameObject;
                    ActionsMenu am = actionsMenu.GetComponent<ActionsMenu>();
                    am.associatedEnemy = this.enemy;
                    // Keeps this enemy's bar shown while its menu is open.
                    // clearSingleInstanceMenus unlocks it when the menu is replaced.
                    enemy.enemyCanvas.lockLifebarVisible = true;
                    actionsMenu.transform.position = gameObject.transform.position + new Vector3(5.1f, 1, 0);
                }
            }
        }
    }

    IEnumerator CoolClick()
    {
        coolClick = false;
        yield return (new WaitForSeconds(.2f));
        coolClick = true;
    }

    //Start a random idle, halt them.
    IEnumerator specialIdleAnimations()
    {
        // Waits between a third of the interval and the full interval before trying a special
        // idle.
        float timer = Random.Range(specialIdleMaxTimeInterval/3, specialIdleMaxTimeInterval);
        yield return (new WaitForSeconds(timer));
        // If the enemy is doing anything other than idle, the loop only re-arms itself. Otherwise
        // it plays idle0 and schedules its end.
        if(currentAnimation != Animation.idle)
        {
            StartCoroutine(specialIdleAnimations());
        }
        else if (currentAnimation != Animation.idle0)
        {
            setAnimation(Animation.idle0, true);
            StartCoroutine(specialIdleAnimationEnd());
        }
    }

    //Halt them from their special idle.
    IEnumerator specialIdleAnimationEnd()
    {
        float timer = Random.Range(specialIdleMaxPlayTime/3, specialIdleMaxPlayTime);
        yield return (new WaitForSeconds(timer));
        // Switches back only if idle0 is still playing, so an attack or hit that started in the
        // meantime is not overridden. The loop restarts either way.
        if(currentAnimation == Animation.idle0)
        {
            setAnimation(Animation.idle, true);
        }
        StartCoroutine(specialIdleAnimations());
    }


    private void clearSingleInstanceMenus()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("SingleInstanceMenu");
        foreach (GameObject obj in objs)
        {
            // Only ActionsMenu objects carry an enemy whose bar must be unlocked. Every tagged
            // object is destroyed regardless.
            if (obj.GetComponent<ActionsMenu>())
            {                
                obj.GetComponent<ActionsMenu>().associatedEnemy.enemyCanvas.lockLifebarVisible = false;
            }
            Destroy(obj);
        }
    }

    //Calls the entrance and defines the enemy root's home position
    public void callEntrance (Vector3 source, Vector3 target)
    {
        isHome = false;
        // A new empty GameObject marks the home spot. ReturnHome reads its position and
        // delayedDestroy removes it.
        this.homePosition = new GameObject();
        this.homePosition.transform.position = target;
        StartCoroutine(entrance(source, target));
    }
    
    //Enemy assumes their position in the "front row" of battle. Anticipates combat.
    IEnumerator entrance(Vector3 source, Vector3 _target)
    {
        yield return new WaitForSeconds(0.5f);
        setAnimation(Animation.run1, true);
        float startTime = Time.time;
        while (Vector3.Distance(transform.position, _target) > 0.1f)
        {
            // The Lerp fraction grows with elapsed time over (11 - walkOnSpeed) seconds, so
            // walkOnSpeed 6 reaches the target in 5 seconds. The loop ends once the enemy is
            // within 0.1 units.
            transform.position = Vector3.Lerp(source, _target, (Time.time - startTime) / (11 - enemy.currentStats.walkOnSpeed));
            yield return null;
        }
        setAnimation(Animation.idle, true);
        // isHome becomes true only after arrived finishes, so clicks stay blocked for the whole
        // entrance.
        yield return StartCoroutine(arrived());
        isHome = true;
    }

    //Exists to sling events OnEnterBattle or whatever other event we need to trigger here.
    IEnumerator arrived ()
    {
        yield return false;
    }
	
	public void startAttackSequence(Vector3 targetPosition, Adventurer _adventurer)
	{
		isHome = false;
        selector.SetActive(true);
		// The enemy stays in the attacking state until ReturnHome sets it back to waiting.
		this.enemy.currentStats.inputState = InputState.attacking;
		targettedAdventurer = _adventurer;
		//If we can use melee, walk up and attack. If ranged only however, just attack
		if (!enemy.baseStats.isRanged)
		{
			// Melee aims 1 unit above the adventurer, and MoveAndAttack then lowers the target by
			// 2, for a net 1 below. Ranged enemies attack from where they stand.
			StartCoroutine (MoveAndAttack(transform.position, targetPosition + new Vector3 (0, 1, 0)));
		}
		else
		{
			StartCoroutine (Attack(targetPosition));
		}
	}

	//Used by melee. Here, we pick a random attack and set the animation.
	IEnumerator MoveAndAttack(Vector3 source, Vector3 target)
	{
		target = target + new Vector3 (0, -2, 0);
		setAnimation (Animation.run1, true);
		float startTime = Time.time;
		// The enemy stops 3 units short of the target. The Lerp fraction is raw elapsed seconds,
		// so the whole path would take 1 second.
		while (Vector3.Distance(transform.position, target) > 3f)
		{
			transform.position = Vector3.Lerp (source, target, (Time.time - startTime));
			yield return null;
		}
		yield return StartCoroutine(Attack(target));
	}
	
	IEnumerator Attack(Vector3 targetPosition)
	{
		Animation randomAttack = getRandomAttack();

        setAnimation(randomAttack, true);
        // For ranged enemies the projectile is spawned at the same moment the attack animation
        // starts.
        if (enemy.baseStats.isRanged)
        {
            RangedAttackVisuals(targetPosition);
        }

        // This wait only delays the end of this coroutine. Damage and the return home come from
        // the animation callbacks.
        yield return new WaitForSeconds(1f);
   
    }

    //Ex: Serpent's tentacle swiping - Would like to associate a prefab with each enemy, and have that reference at their script level - hm
    private void RangedAttackVisuals(Vector3 targetPosition)
    {
        // An empty prefab name means no projectile is shown.
        if (enemy.projectilePrefabName == string.Empty)
        {
            return;
        }
        GameObject projectile = Instantiate(Resources.Load(enemy.projectilePrefabName)) as GameObject;
        ProjectileMoveAndExplode proj = projectile.GetComponent<ProjectileMoveAndExplode>();
        // The projectile starts 1 unit above the enemy and seeks the position passed in.
        proj.CallSeek(transform.position + new Vector3(0, 1, 0), targetPosition);
    }

    private float criticalHit(float _damageInflicted)
	{
		isCrit = true;	//Cached here for UI purposes
		// processHit reads isCrit when it shows the damage popup.
		return _damageInflicted * 2;		//x2 attack damage for crit.
	}

	/// <summary>
	/// Returns the damage as a number that is zero or below, as incHP expects. A roll of 10 against
	/// defense 4 gives -6, and against defense 12 gives +2, which is clamped to 0.
	/// </summary>
	private float calculateAttackDamage(float _atkMin, float _atkMax, float adventurerDefense)
	{
		//Generate base attack damage
		float baseDamage = UnityEngine.Random.Range(_atkMin, _atkMax);
		//Subtract adventurer defense for total damage; a defense above the roll takes nothing
		return Mathf.Min((baseDamage - adventurerDefense) * -1, 0);
	}

	/// <summary>
	/// Picks evenly among attack1 to attackN, where N is maxAttacks; the +1 is there because
	/// integer Range leaves out its upper bound. A maxAttacks of 0 always rolls 1, and rolls above
	/// 10 fall to attack1.
	/// </summary>
	private Animation getRandomAttack ()
	{
		//Generate
		int randomInt = UnityEngine.Random.Range (1, maxAttacks+1);
		//Select
		switch (randomInt)
		{
            case 1:
                return Animation.attack1;
            case 2:
                return Animation.attack2;
            case 3:
                return Animation.attack3;
            case 4:
                return Animation.attack4;
            case 5:
                return Animation.attack5;
            case 6:
                return Animation.attack6;
            case 7:
                return Animation.attack7;
            case 8:
                return Animation.attack8;
            case 9:
                return Animation.attack9;
            case 10:
                return Animation.attack10;
            default:
                return Animation.attack1;
        }
	}

	//AniController Extends. Called from the last frame of any given animation.
	public override void animationComplete(string animationName)
	{
		print ("TODO: PUT IN FEATURE TO NOT CALL RETURN HOME ON RANGED ATTACKS/SKILLS. SAVE LAST ATTACK TYPE TO A VAR AND USE THAT");
		// Every attack animation sends the enemy home, ranged ones included, and a hit returns it
		// to idle.
		switch (animationName)
		{
			case "attack1":
				callReturnHome ();
				break;
			case "attack2":
				callReturnHome ();
				break;
			case "attack3":
				callReturnHome ();
				break;
			case "attack4":
				callReturnHome ();
				break;
			case "attack5":
				callReturnHome ();
				break;
			case "attack6":
				callReturnHome ();
				break;
			case "attack7":
				callReturnHome ();
				break;
			case "attack8":
				callReturnHome ();
				break;
			case "attack9":
				callReturnHome ();
				break;
			case "attack10":
				callReturnHome ();
				break;
			case "hit":
				setAnimation(Animation.idle, true);
				break;
			case "death":
                // Loot, pesos and XP use the drop lists and min/max ranges set on Enemy.
                ItemDropCanvas.Instance.DropItemsPesosXP(enemy.itemDrops, enemy.weaponDrops, enemy.equipmentDrops, enemy.pesoDropsMin, enemy.pesoDropsMax, enemy.xpDropsMin, enemy.xpDropsMax);
                GameManager.Instance.registerEnemyDeath(enemy.ID);
                // The object lives for 2 more seconds. delayedDestroy also registers the death
                // with BattleManager, alongside GameManager's record by ID.
                StartCoroutine(delayedDestroy(2));

                enemy.enemyCanvas.callFadeCanvas(0f);
                break;
		}
	}

	//AniController Extends. Called when a complete "hit" animation is fired.
	public override void animationOnHit(Animation _animation)
	{
		// Damage lands at the animation's hit callback rather than when the attack coroutine
		// starts.
		processHit ();
	}

    public override void setAnimationOccurred(Animation animation)
    {
        // Records every animation change for the special idle loop. The death case also plays the
        // sound for the enemy's death type.
        currentAnimation = animation;

        switch (animation)
        {
            case Animation.death:
                AudioManager.Instance.playDeathSound(enemy.currentStats.deathType);
                break;
        }
    }

    //Called from animationOnHit via switch statement on the animation name. High level control of _HIT evntus.
    //Syncho sling any and all mechanics that happen when the enemy attacks an adventurer.
    public void processHit ()
	{
        AudioManager.Instance.playAttackSound(enemy.baseStats.hitSoundType);
		// Reset on every hit, so a crit from an earlier attack does not carry into this popup.
		this.isCrit = false;
		float dmgInflicted = this.calculateAttackDamage (this.enemy.currentStats.atkMin, this.enemy.currentStats.atkMax, this.targettedAdventurer.currentStats.def);
		// Range(0, 100) gives 0 to 99, so a crit of 10 succeeds on 10 of 100 rolls and a crit of 0
		// never.
		if (UnityEngine.Random.Range (0, 100) < this.enemy.currentStats.crit) 
		{
			// A crit doubles the damage, so -6 becomes -12 and 0 stays 0.
			dmgInflicted = this.criticalHit(dmgInflicted);
		}
		// The value is zero or below, so the adventurer's HP goes down or stays the same.
		targettedAdventurer.incHP (dmgInflicted, false, false);
        UIManager.Instance.attackVisuals(targettedAdventurer.transform.position, dmgInflicted, isCrit);
	}

	public void callReturnHome()
	{
		StartCoroutine (ReturnHome (transform.position, homePosition.transform.position));
	}

	IEnumerator ReturnHome (Vector3 source, Vector3 target)
	{
		setAnimation(Animation.run2, true);
		float startTime = Time.time;
		while (Vector3.Distance(transform.position, target) > 0.1f)
		{
			// The return takes 1 second from wherever the attack left the enemy, because the Lerp
			// fraction is elapsed seconds.
			transform.position = Vector3.Lerp (source, target, (Time.time - startTime) / 1);
			yield return null;
		}
		setAnimation(Animation.idle, true);
        // Only after arriving does the enemy go back to waiting, hide its selector and tell
        // BattleManager its step is done.
        enemy.currentStats.inputState = InputState.waiting;
        selector.SetActive(false);
        BattleManager.Instance.enemyStepComplete = true;
        isHome = true;
    }

    public void toggleSelector(bool _b)
    {
        selector.SetActive(_b);
    }

    //HANDLE COROUTINE AND RUSH COLLIDER DISABLE
    public void callDeath()
    {
        // The collider is turned off first, so raycasts stop hitting this enemy and it cannot be
        // clicked again.
        bc.enabled = false;
		isDying = true;
        gameObject.tag = "DyingEnemy";
        // The death animation's completion callback handles loot and destruction.
        setAnimation (Animation.death, false);
        showDeathParticles();
        // Grid slots are freed at once, not when the object is later destroyed.
        setPositionOpen();
    }

    //Using events was not viable. Not all hits result in callDeath getting caught. Manual clearing.
    private void setPositionOpen()
    {
        print("TODO - BATTLE GRID MIGHT NEED TO PROPERLY CLEAR SMALLER POSITIONS UPON BIG DEATHS ");
        // A big slot clears only its own entry.
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LB0)
        {       
            BattleGrid.Instance.leftBig[0] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LB1)
        {
            BattleGrid.Instance.leftBig[1] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.RB0)
        {
            BattleGrid.Instance.rightBig[0] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.RB1)
        {
            BattleGrid.Instance.rightBig[1] = 0;
        }

        // A medium slot also clears the two small slots it covers: medium 0, 1, 2 and 3 map to
        // small pairs 0/2, 1/3, 4/6 and 5/7 on each side.
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LM0)
        {
            BattleGrid.Instance.leftMedium[0] = 0;
            BattleGrid.Instance.leftSmall[0] = 0;
            BattleGrid.Instance.leftSmall[2] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LM1)
        {
            BattleGrid.Instance.leftMedium[1] = 0;
            BattleGrid.Instance.leftSmall[1] = 0;
            BattleGrid.Instance.leftSmall[3] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LM2)
        {
            BattleGrid.Instance.leftMedium[2] = 0;
            BattleGrid.Instance.leftSmall[4] = 0;
            BattleGrid.Instance.leftSmall[6] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LM3)
        {
            BattleGrid.Instance.leftMedium[3] = 0;
            BattleGrid.Instance.leftSmall[5] = 0;
            BattleGrid.Instance.leftSmall[7] = 0;
        }

        if (enemy.battleGridPositionExact == BattleGridPositionExact.RM0)
        {
            BattleGrid.Instance.rightMedium[0] = 0;
            BattleGrid.Instance.rightSmall[0] = 0;
            BattleGrid.Instance.rightSmall[2] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.RM1)
        {
            BattleGrid.Instance.rightMedium[1] = 0;
            BattleGrid.Instance.rightSmall[1] = 0;
            BattleGrid.Instance.rightSmall[3] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.RM2)
        {
            BattleGrid.Instance.rightMedium[2] = 0;
            BattleGrid.Instance.rightSmall[4] = 0;
            BattleGrid.Instance.rightSmall[6] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.RM3)
        {
            BattleGrid.Instance.rightMedium[3] = 0;
            BattleGrid.Instance.rightSmall[5] = 0;
            BattleGrid.Instance.rightSmall[7] = 0;
        }

        // A small slot clears only its own entry.
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LS0)
        {
            BattleGrid.Instance.leftSmall[0] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LS1)
        {
            BattleGrid.Instance.leftSmall[1] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LS2)
        {
            BattleGrid.Instance.leftSmall[2] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LS3)
        {
            BattleGrid.Instance.leftSmall[3] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LS4)
        {
            BattleGrid.Instance.leftSmall[4] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LS5)
        {
            BattleGrid.Instance.leftSmall[5] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LS6)
        {
            BattleGrid.Instance.leftSmall[6] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.LS7)
        {
            BattleGrid.Instance.leftSmall[7] = 0;
        }

        if (enemy.battleGridPositionExact == BattleGridPositionExact.RS0)
        {
            BattleGrid.Instance.rightSmall[0] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.RS1)
        {
            BattleGrid.Instance.rightSmall[1] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.RS2)
        {
            BattleGrid.Instance.rightSmall[2] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.RS3)
        {
            BattleGrid.Instance.rightSmall[3] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.RS4)
        {
            BattleGrid.Instance.rightSmall[4] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.RS5)
        {
            BattleGrid.Instance.rightSmall[5] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.RS6)
        {
            BattleGrid.Instance.rightSmall[6] = 0;
        }
        if (enemy.battleGridPositionExact == BattleGridPositionExact.RS7)
        {
            BattleGrid.Instance.rightSmall[7] = 0;
        }
    }

	//Call the appropriate death particles from RESOURCES
	public void showDeathParticles()
	{
        // Death types other than these two spawn no particles. Blood is placed 1.25 units above
        // the enemy.
        switch (enemy.currentStats.deathType)
        {
            case DeathType.redjuice:
                GameObject obj = Instantiate(Resources.Load("Blood")) as GameObject;
                obj.transform.position = transform.position + new Vector3(0, 1.25f, 0);
                break;
            case DeathType.blackfeather:
                GameObject obj1 = Instantiate(Resources.Load("Death")) as GameObject;
                obj1.transform.position = transform.position;
                break;
        }
	}

    private IEnumerator delayedDestroy(float delay)
    {
        // The bar fade and BattleManager's death count happen at once; only the destruction waits
        // for the delay.
        enemy.enemyCanvas.callFadeCanvas(0f);
        enemy.gameObject.tag = "EnemyDying";
        BattleManager.Instance.registerEnemyDeath();

        yield return new WaitForSeconds(delay);
        // The life bar object and the home marker are destroyed on their own, as well as this game
        // object.
        Destroy(enemy.enemyCanvas.LifebarParentObject);
        Destroy(homePosition);
        Destroy(gameObject);
    }
}
