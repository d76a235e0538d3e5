/*
 * Runs one party member in a Unity scene drawn with a Spine skeleton. It keeps permanent base
 * stats and rebuilds current stats from them plus equipped gear, and it sends hp, mp and xp
 * changes on to its UI panels. Start uses staggered Invoke calls, so calculateStats first runs
 * only after the equipment panel has been found. In battle, attack and skill commands start
 * coroutines that face the target, move in by lerping and play an attack animation, and that
 * animation later calls processHit to roll damage against targettedEnemy. A death frees a
 * battle-grid slot and, once no object tagged "Adventurer" is left alive, reports party defeat to
 * the battle manager.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Spine.Unity;
using UnityEngine.UI;

public class Adventurer : MonoBehaviour
{
    public bool useAttackParticles;
    /// <summary>
    /// Start hides this renderer, OnLevelWasLoaded shows it again, and OnHideAdventurers toggles it
    /// for followers.
    /// </summary>
    public MeshRenderer mr;
    public GameObject cameraMarker;
    private SkeletonAnimation skeletonAnimation;
    /// <summary>
    /// Chooses both the tagged UI panels this adventurer binds to and the battle-grid slot freed on
    /// death.
    /// </summary>
    public AdventurerPosition adventurerPosition;
    public AdventurerController adventurerController;
    public AdventurerSmoothFollow adventurerSmoothFollow;
    public LeadingAdventurer leadingAdventurer;
    public string formalName;
    public AdventurerType adventurerType;
    /// <summary>
    /// Permanent stats that only LevelUp raises; calculateStats copies them into currentStats
    /// before adding gear.
    /// </summary>
    public Stats baseStats;
    /// <summary>
    /// Rebuilt by calculateStats; hp, mp, xp and characterState live here and are not reset by a
    /// rebuild.
    /// </summary>
    public Stats currentStats;
    public List<Skill> activeSkills = new List<Skill>();
    public List<Skill> passiveSkills = new List<Skill>();
    public GameObject homePosition;
    public GameObject selector;
    /// <summary>
    /// processHit and attackVisuals read this, so it must be set before the attack animation calls
    /// processHit.
    /// </summary>
    public Enemy targettedEnemy;
    public Adventurer targettedAdventurer;
    public GameObject attackParticles;
    /// <summary>
    /// Must match the transform's real orientation, because setFacing rotates 180 degrees only when
    /// the value differs.
    /// </summary>
    public int facing = Movement.right;
    /// <summary>
    /// Set in processHit and read by attackVisuals on the same hit, so it describes only the latest
    /// hit.
    /// </summary>
    private bool isCrit;
    public bool isLead;
    public AdventurerPanel adventurerPanel;
    public EquipmentPanel equipmentPanel;
    public Weapon equippedWeapon;
    public List<Equipment> equippedEquipment = new List<Equipment>();

    /// <summary>
    /// The Invoke delays set the order: equipment panel at 0.5 s, adventurer panel at 1 s, stats at
    /// 1.5 s. calculateStats ends by calling equipmentPanel.setStatTexts, so it must not run before
    /// setEquipmentPanel.
    /// </summary>
    private void Start()
    {
        mr = this.gameObject.GetComponent<MeshRenderer>();
        mr.enabled = false;
        skeletonAnimation = this.GetComponent<SkeletonAnimation>();
        adventurerSmoothFollow = this.GetComponent<AdventurerSmoothFollow>();
        leadingAdventurer = this.GetComponent<LeadingAdventurer>();
        adventurerController = this.GetComponent<AdventurerController>();
        toggleSelector(false);
        Invoke("setEquipmentPanel", 0.5f);
        Invoke("setAdventurerPanel", 1f);
        Invoke("calculateStats", 1.5f);
    }

    /// <summary>
    /// Subscribing here and unsubscribing in OnDisable keeps the static event from calling a
    /// disabled or destroyed adventurer.
    /// </summary>
    void OnEnable()
    {
        EventManager.OnHideAdventurers += OnHideAdventurers;
    }
    
    void OnDisable()
    {
        EventManager.OnHideAdventurers -= OnHideAdventurers;
    }

    /// <summary>
    /// Finds the scene object tagged for positions zero to three and registers this adventurer with
    /// its panel. For any other position, equipmentPanel keeps whatever it held before the call.
    /// </summary>
    public void setEquipmentPanel()
    {
        if(adventurerPosition == AdventurerPosition.zero)
        {
            equipmentPanel = GameObject.FindGameObjectWithTag("EquipmentPanel0").GetComponent<EquipmentPanel>();
        }
        if(adventurerPosition == AdventurerPosition.one)
        {
            equipmentPanel = GameObject.FindGameObjectWithTag("EquipmentPanel1").GetComponent<EquipmentPanel>();
        }
        if(adventurerPosition == AdventurerPosition.two)
        {
            equipmentPanel = GameObject.FindGameObjectWithTag("EquipmentPanel2").GetComponent<EquipmentPanel>();
        }
        if(adventurerPosition == AdventurerPosition.three)
        {
            equipmentPanel = GameObject.FindGameObjectWithTag("EquipmentPanel3").GetComponent<EquipmentPanel>();
        }
        equipmentPanel.setAdventurer(this);
    }

    /// <summary>
    /// Same tag lookup as setEquipmentPanel, but without registering; initializeForBattle calls
    /// setAdventurer on this panel later.
    /// </summary>
    void setAdventurerPanel()
    {
        if(adventurerPosition == AdventurerPosition.zero)
        {
            adventurerPanel = GameObject.FindGameObjectWithTag("AdventurerPanel0").GetComponent<AdventurerPanel>();
        }
        if(adventurerPosition == AdventurerPosition.one)
        {
            adventurerPanel = GameObject.FindGameObjectWithTag("AdventurerPanel1").GetComponent<AdventurerPanel>();
        }
        if(adventurerPosition == AdventurerPosition.two)
        {
            adventurerPanel = GameObject.FindGameObjectWithTag("AdventurerPanel2").GetComponent<AdventurerPanel>();
        }
        if(adventurerPosition == AdventurerPosition.three)
        {
            adventurerPanel = GameObject.FindGameObjectWithTag("AdventurerPanel3").GetComponent<AdventurerPanel>();
        }
    }

    /// <summary>
    /// Enables exactly one of the two movement components. OnHideAdventurers reads
    /// leadingAdventurer.enabled to tell the leader apart.
    /// </summary>
    public void setLeadOrFollower(bool _isLead)
    {
        if(_isLead)
        {
            leadingAdventurer.enabled = true;
            adventurerSmoothFollow.enabled = false;
            isLead = true;
        }
        else
        {
            leadingAdventurer.enabled = false;
            adventurerSmoothFollow.enabled = true;
            isLead = false;
        }
    }

    /// <summary>
    /// calculateStats runs before FullHP and FullMP so the refill uses the new maxima. The state is
    /// reset to normal first because FullHP can raise hp but never changes characterState.
    /// </summary>
    public void initializeForBattle(GameObject position, bool isLeader)
    {
        selector.SetActive(false);
        currentStats.characterState = CharacterState.normal;
        gameObject.tag = "Adventurer";
        calculateStats();
        FullHP(true);
        FullMP(true);
        adventurerController.setAnimation(Animation.idle, true);
        homePosition = position;
        setHomePosition(homePosition.transform.position);
        // Turns off the movement component for this role, so it does not pull the adventurer away
        // from its home position during battle.
        if(isLeader) GetComponent<LeadingAdventurer>().enabled = false;
        else GetComponent<AdventurerSmoothFollow>().enabled = false;
        adventurerPanel.setAdventurer(this);

    }

    public void initializeForTown()
    {
        selector.SetActive(false);
        currentStats.characterState = CharacterState.normal;
        gameObject.tag = "Adventurer";
        // Adds a full hpMax of hp and lets incHP clamp it at the maximum, which refills hp
        // silently. Mp is not refilled here.
        incHP(currentStats.hpMax,true, true);
        adventurerController.setAnimation(Animation.idle, looping: true);
        if(!isLead)
        {
            // Followers track the current lead object, which may have changed since the last
            // scene.
            adventurerSmoothFollow.target = GameManager.Instance.GetLeadAdventurerObject();
        }  
    }

    /// <summary>
    /// The only test is whether the weapon type matches currentStats.weaponType, which mirrorStats
    /// copies from baseStats. Every other weapon passes.
    /// </summary>
    public bool checkCanEquip(Weapon _weapon)
    {
        bool canEquip = true;
        if(_weapon.weaponType != currentStats.weaponType)
        {
            canEquip = false;
        }
        print("Check requirements to equip this weapon");
        return canEquip;
    }

    /// <summary>
    /// Always returns true.
    /// </summary>
    public bool checkCanEquip(Equipment _equipment)
    {
        bool canEquip = true;
        print("Check requirements to equip this equipment");
        return canEquip;
    }

    /// <summary>
    /// Replaces any previous weapon, rebuilds stats, and then swaps the skeleton attachment. The
    /// same SlotType value names both the Spine slot and the attachment's prefix.
    /// </summary>
    public void equip(Weapon _weapon, SlotType st)
    {

        AudioManager.Instance.playClip(AudioClip.equipweapon);
        equippedWeapon = _weapon;
        calculateStats();
        setWeaponAttachment(_weapon,st);
    }

    public void setWeaponAttachment(Weapon _weapon, SlotType slotType)
    {
        print(slotType + "   " + slotType + "/" + _weapon.name );
        try
        {
            // Attachment name is "<slot>/<weapon name>", so a slot named Hand with a weapon named
            // Axe uses attachment "Hand/Axe". An exception from this Spine call is logged and
            // swallowed, and stats keep the weapon even if the visual does not change.
            skeletonAnimation.skeleton.SetAttachment(slotType.ToString(), slotType + "/" + _weapon.name);
        }
        catch(System.Exception ex)
        {
            Debug.Log(ex);
        }
    }

    public void equip(Equipment _equipment)
    {
        AudioManager.Instance.playClip(AudioClip.equiparmor);
        // List.Add accepts duplicates, so the same equipment added twice counts twice in
        // calculateStats, and unequip's Remove takes out only one copy.
        equippedEquipment.Add(_equipment);
        calculateStats();
    }

    /// <summary>
    /// Only stats change. The skeleton attachment set by setWeaponAttachment is left as it is.
    /// </summary>
    public void unequip(Weapon _weapon)
    {
        AudioManager.Instance.playClip(AudioClip.equipweapon);
        equippedWeapon = null;
        calculateStats();
    }

    public void unequip(Equipment _equipment)
    {
        AudioManager.Instance.playClip(AudioClip.equiparmor);
        equippedEquipment.Remove(_equipment);
        calculateStats();
    }

    /// <summary>
    /// Rebuilding from baseStats on every call keeps repeated calls from stacking gear bonuses. The
    /// order matters: flat and percent bonuses must all be summed before ProcessStats turns them
    /// into maxima.
    /// </summary>
    public void calculateStats()
    {
        //First, mirror the current stats to a new base stats
        currentStats = mirrorStats(currentStats, baseStats);

        //then, combine from the equipped weapon
        if(equippedWeapon != null) currentStats = combineStats(currentStats,equippedWeapon.itemStat);

        //then, combine from the equipped armors
        foreach(Equipment eq in equippedEquipment)
        {
            combineStats(currentStats, eq.itemstat);
        }

        //process if it is additions or percentages
        ProcessStats();

        //update the stat panel with the new info for the player
        equipmentPanel.setStatTexts();
    }

    /// <summary>
    /// The percent bonuses scale the base maximum and are added to the maximum. Example: hpMax
    /// 100, hpValue 20, hpPerc 0.1 gives 100 + 20 + 10 = 130. Current hp and mp are kept, cut
    /// to the new maximum.
    /// </summary>
    private void ProcessStats()
    {
        // hp = current_hp_max
        // hp_max = hp + hp_value + (hp * hp_perc%)
        // mp = current_mp_max
        // mp_max = mp + mp_value + (mp * mp_perc%)
        currentStats.hpMax += currentStats.hpValue;
        float percHP = baseStats.hpMax * currentStats.hpPerc;
        currentStats.hpMax += percHP;
        currentStats.mpMax += currentStats.mpValue;
        float percManaPoints = baseStats.mpMax * currentStats.mpPerc;
        currentStats.mpMax += percManaPoints;
        currentStats.hp = Mathf.Min(currentStats.hp, currentStats.hpMax);
        currentStats.mp = Mathf.Min(currentStats.mp, currentStats.mpMax);
    }

    /// <summary>
    /// Adds each bonus field of the item into the given stats and returns them. hpMax, mpMax, xp
    /// and weaponType are not touched, so gear raises maxima only through hpValue, hpPerc, mpValue
    /// and mpPerc in ProcessStats.
    /// </summary>
    private Stats combineStats(Stats returnedStat, ItemStat addedStat)
    {
        returnedStat.accPerc += addedStat.accPerc; //accuracy%
        returnedStat.atkMin += addedStat.atkMin; //attack
        returnedStat.atkMax += addedStat.atkMax; //maxattack
        returnedStat.crit += addedStat.crit;  //crit
        returnedStat.def += addedStat.def; //defense (multiplies all d100 side rolls)
        returnedStat.cp += addedStat.cp; //conversation points +5 == +1cp
        returnedStat.mpPerc += addedStat.mpPerc; //mana point boost
        returnedStat.piercePerc += addedStat.piercePerc; //armor pierce
        returnedStat.hpPerc += addedStat.hpPerc; //health point boost %
        returnedStat.blockPerc += addedStat.blockPerc; //block %
        returnedStat.crushPerc += addedStat.crushPerc; //crush %
        returnedStat.dodgePerc += addedStat.dodgePerc; //dodge %
        returnedStat.expBonus += addedStat.expBonus; //exp boost
        returnedStat.generation += addedStat.generation; //generation boost
        returnedStat.hpValue += addedStat.hpValue; //health point increase
        returnedStat.mpValue += addedStat.mpValue; //mana point increase
        return returnedStat; 
    }

    /// <summary>
    /// Overwrites every combinable field from base, so no gear bonus survives; current hp and mp
    /// are left as they are. xpMax is taken from the level table, so xpLevel must be a valid index
    /// into XPPerLevel.
    /// </summary>
    private Stats mirrorStats(Stats returnedStat, Stats addedStat)
    {
        returnedStat.hpMax = addedStat.hpMax;
        returnedStat.mpMax = addedStat.mpMax;
        returnedStat.accPerc = addedStat.accPerc; //accuracy%
        returnedStat.atkMin = addedStat.atkMin; //attack
        returnedStat.atkMax = addedStat.atkMax; //maxattack
        returnedStat.crit = addedStat.crit;  //crit
        returnedStat.def = addedStat.def; //defense (multiplies all d100 side rolls)
        returnedStat.cp = addedStat.cp; //conversation points +5 == +1cp
        returnedStat.mpPerc = addedStat.mpPerc; //mana point boost
        returnedStat.piercePerc = addedStat.piercePerc; //armor pierce
        returnedStat.hpPerc = addedStat.hpPerc; //health point boost %
        returnedStat.blockPerc = addedStat.blockPerc; //block %
        returnedStat.crushPerc = addedStat.crushPerc; //crush %
        returnedStat.dodgePerc = addedStat.dodgePerc; //dodge %
        returnedStat.expBonus = addedStat.expBonus; //exp boost
        returnedStat.generation = addedStat.generation; //generation boost
        returnedStat.hpValue = addedStat.hpValue; //health point increase
        returnedStat.mpValue = addedStat.mpValue; //mana point increase
        returnedStat.xpLevel = addedStat.xpLevel;
        returnedStat.weaponType = addedStat.weaponType;
        // The level is stored as a number and cast to int to index the level table.
        returnedStat.xpMax = GameManager.Instance.XPPerLevel[(int)returnedStat.xpLevel];
        return returnedStat; 
    }

    /// <summary>
    /// Moves the home marker, then snaps the adventurer onto it; ReturnHome and MoveToPosition
    /// later head back to this marker.
    /// </summary>
    public void setHomePosition(Vector3 _homePosition)
    {
        homePosition.transform.position = _homePosition;
        this.transform.position = homePosition.transform.position;
    }

    /// <summary>
    /// At most one LevelUp per call, and LevelUp zeroes xp, so any surplus is dropped. Example: xp
    /// 90, xpMax 100, gain 50 gives 140, which triggers LevelUp and ends at 0. The panel is told
    /// the raw gain before that happens.
    /// </summary>
    public void incXP(float _inc)
    {
        currentStats.xp += _inc;
        adventurerPanel.incXP(_inc, this);
        if(currentStats.xp >= currentStats.xpMax)
        {
            LevelUp();
        }
    }   

    /// <summary>
    /// At the level cap it returns at once, so xp keeps building past xpMax and each later incXP
    /// call returns here again. Otherwise baseStats grow first and calculateStats copies them into
    /// currentStats. Example: hpMax 100 with hpPerLevelUp 10 becomes 110, and then hp is filled to
    /// the new maximum.
    /// </summary>
    public void LevelUp()
    {
        if(baseStats.xpLevel >= GameManager.Instance.levelCap)
        {
            return;
        }
        AudioManager.Instance.playClip(AudioClip.levelup);
        baseStats.xpLevel += 1;
        // XPPerLevel must have an entry for the new level, or this index throws.
        baseStats.xpMax = GameManager.Instance.XPPerLevel[(int)baseStats.xpLevel];
        baseStats.xp = 0;
        currentStats.xp = 0;
        baseStats.hpMax += baseStats.hpPerLevelUp;
        baseStats.mpMax += baseStats.mpPerLevelUp;
        calculateStats();
        FullHP(true);
        FullMP(true);
        adventurerPanel.LevelUp(this);
    }

    public void CallHealAudio()
    {
        AudioManager.Instance.playClip(AudioClip.healing);
    }

    /// <summary>
    /// A positive _inc heals and a negative one hurts, and hp is clamped to the range 0 to hpMax.
    /// Death is triggered once, when hp reaches 0 while the state is not already dead. The panel
    /// receives the raw _inc, not the clamped change.
    /// </summary>
    public void incHP(float _inc, bool isSilent, bool isHeal)
    {
        //character state handling
        currentStats.hp += _inc;
        if(currentStats.hp <= 0)
        {
            currentStats.hp = 0;
            if(currentStats.characterState != CharacterState.dead)
            {
                characterStateChange(CharacterState.dead);
            }
        }
        else if(!isSilent & (_inc > 0 & isHeal))
        {
            // The heal sound is delayed one second and only plays for a non-silent, positive heal
            // that leaves hp above 0.
            Invoke("CallHealAudio", 1f);
        }
        if(currentStats.hp > currentStats.hpMax)
        {
            currentStats.hp = currentStats.hpMax;
        }

        //visual handling
        adventurerPanel.incHP(_inc, this);

        // audio handling
      
        if(_inc < 0) //means we are getting hurt rather than healed
        {
          
            //any inc hp animation from a hit, unless it killed
            if(currentStats.characterState != CharacterState.dead) adventurerController.setAnimation(Animation.hit, false);

            // A hurt scream plays only when the damage is more than 10% of hpMax. Example: hpMax
            // 200 and _inc -25 gives 25 > 20, so it plays, while -15 would not.
            float incHPabs = _inc * -1;
            if(incHPabs > currentStats.hpMax*0.1f)
            {
                if(baseStats.deathType == DeathType.malescream)
                {
                    AudioManager.Instance.playClip(AudioClip.malehurt);
                }
                else if(baseStats.deathType == DeathType.femalescream)
                {
                    AudioManager.Instance.playClip(AudioClip.femalehurt);
                }
            }
        }
    }

    /// <summary>
    /// Clamps mp to the range 0 to mpMax. Unlike incHP, any positive non-silent change plays the
    /// heal sound. The panel gets the raw _inc.
    /// </summary>
    public void incMP(float _inc, bool isSilent)
    {
        currentStats.mp += _inc;
        if(currentStats.mp < 0)
        {
            currentStats.mp = 0;
        }
        if(currentStats.mp > currentStats.mpMax)
        {
            currentStats.mp = currentStats.mpMax;
        }
        if(!isSilent & _inc > 0)
        {
            Invoke("CallHealAudio", 1f);
        }
        adventurerPanel.incMP(_inc, this);
    }

    /// <summary>
    /// Adds the gap to the maximum. Example: hpMax 130 and hp 40 gives +90, and at full hp it adds
    /// 0.
    /// </summary>
    public void FullHP(bool isSilent)
    {
        float _inc = 0;
        _inc = currentStats.hpMax - currentStats.hp;
        incHP(_inc, isSilent, true);
    }

    public void FullMP(bool isSilent)
    {
        float _inc = 0;
        _inc = currentStats.mpMax - currentStats.mp;
        incMP(_inc, isSilent);
    }

    /// <summary>
    /// Only the dead state is handled; any other request leaves characterState unchanged. The state
    /// is set before checkTotalDefeat so that this adventurer already counts as dead in its scan.
    /// </summary>
    public void characterStateChange(CharacterState _desiredState)
    {
        Debug.Log("Adventurer current state:" + currentStats.characterState);
        switch(_desiredState)
        {
            case CharacterState.dead:
                adventurerController.setAnimation(Animation.death, false);
                currentStats.characterState = _desiredState;
                setPositionOpen();
                checkTotalDefeat();
                break;
        }
    }

    private void setPositionOpen()
    {
        // Writing 0 marks the grid slot open. Positions map to zero → left 0, one → right 1, two →
        // left 1, three → right 0.
        if(adventurerPosition == AdventurerPosition.zero) BattleGrid.Instance.leftAdventurers[0] = 0;
        if(adventurerPosition == AdventurerPosition.one) BattleGrid.Instance.rightAdventurers[1] = 0;
        if(adventurerPosition == AdventurerPosition.two) BattleGrid.Instance.leftAdventurers[1] = 0;
        if(adventurerPosition == AdventurerPosition.three) BattleGrid.Instance.rightAdventurers[0] = 0;
    }

    /// <summary>
    /// Scans only objects tagged "Adventurer". callMoveToPosition retags dead ones as
    /// "DeadAdventurer", so those are skipped. When nothing is found, or all found are dead, the
    /// party is defeated.
    /// </summary>
    private void checkTotalDefeat()
    {
        GameObject[] objs = GameObject.FindGameObjectsWithTag("Adventurer");
        bool atLeastOneIsAlive = false;
        foreach(GameObject go in objs)
        {
            if(go.GetComponent<Adventurer>().currentStats.characterState != CharacterState.dead)
            {
                atLeastOneIsAlive = true;
                break;
            }
        }
        if(!atLeastOneIsAlive)
        {
            BattleManager.Instance.callPartyDefeated();
        }
    }

    /// <summary>
    /// The cooldown is registered before anything runs. The camera zooms on the adventurer itself
    /// for ranged skills and on the target for melee. Ranged skills go through StartSkill, while
    /// melee skills run to the target and then call the action matched by the skill's name.
    /// </summary>
    public void StartSkillSequence(int skillNumber, Target _target, bool isRanged)
    {
        BattleManager.Instance.AddCooldownSkill(activeSkills[skillNumber]);
        GameObject tar;
        if(isRanged)
        {
            tar = this.gameObject;
        }
        else
        {
            tar = _target.targetObject;
        }
        CameraManager.Instance.callCameraZoomIn(tar, 2.25f);
        //above puts camera emphasis on this adventurer until attacks are finished.

        //Who is our target?
        if(_target.targetType == TargetType.enemy)
        {
            targettedEnemy = _target.targetObject.GetComponent<Enemy>();
        }
        else
        {
            targettedAdventurer = _target.targetObject.GetComponent<Adventurer>();
        }

        //start a coroutine with the needed information to work the skill
        if(isRanged)
        {
            StartCoroutine(StartSkill(activeSkills[skillNumber].animationDelay, skillNumber, _target, isRanged));
        }
        else
        {
            if(activeSkills[skillNumber].name == "quick_strike")
            {
                StartCoroutine(MoveAndAction(transform.position, _target.targetObject.transform.position, QuickStrike));
            }
        }
    }

    /// <summary>
    /// Charges the mp cost silently at the start, then waits animationDelay before spawning the
    /// particle prefab loaded from Resources under the skill's name. Only the meteorite branch
    /// waits finishedDelay and hands the turn back to player input.
    /// </summary>
    IEnumerator StartSkill(float animationDelay, int skillNumber, Target _target, bool isRanged)
    {
        incMP(activeSkills[skillNumber].cost*-1,true);
        GameObject targetObject = null;
        targetObject = _target.targetObject;
        FaceTarget(gameObject.transform.position, targetObject.transform.position);
        //ANIMATION PLAYING HERE
        Skill _skill = activeSkills[skillNumber];
        adventurerController.setAnimation(activeSkills[skillNumber].customAnimation, false);

        yield return new WaitForSeconds(animationDelay);
        //INSTANTIATE PARTICLES HERE
        GameObject particle = Instantiate(Resources.Load(_skill.name)) as GameObject;
        particle.transform.position = skillParticlePositionAdjustments(_skill, targetObject.transform.position);

        if(_skill.name == "meteorite")
        {
            yield return new WaitForSeconds(_skill.finishedDelay);
            BattleManager.Instance.adventurerStepComplete = true;
            BattleManager.Instance.turnState = TurnState.PLAYERINPUT;
            //how much time to settle after the meteorite hits - then end the turn
        }
    }

    /// <summary>
    /// Mean of the attack range; for example atkMin 10 and atkMax 20 give 15.
    /// </summary>
    public float GetMedianDamage()
    {
        return ((currentStats.atkMax + currentStats.atkMin) / 2f);
    }

    private Vector3 skillParticlePositionAdjustments(Skill _skill, Vector3 originalPosition)
    {
        Debug.Log("Warning: there is a capital M in meteorite which will need tochange!!!!");
        Vector3 offset = new Vector3(0,0,0);
        if(_skill.name == "meteorite")
        {
            // Spawns the meteorite one unit left of and ten units above the target, so the effect
            // enters from above.
            offset += new Vector3(-1,10,0);
        }
        return originalPosition + offset;
    }

    public void startAttackSequence (Vector3 targetPosition, Enemy _enemy)
    {
        //assign an enemy for future reference
        targettedEnemy = _enemy;

        //go move, attack, etc | face target before starting, then move until in range, unless ranged attack class
        print("TODO: SET RANGED ATTACK FOR ANY ATTACK/SKILL");
        // Ranged attackers stay in place. Melee attackers run to a point 1.25 units below the
        // target's position.
        if(baseStats.isRanged)
        {
            FaceTarget(this.gameObject.transform.position, targetPosition);
            StartCoroutine(Attack(targetPosition));
        }
        else
        {
            FaceTarget(this.gameObject.transform.position, targetPosition);
            Vector3 minusVec = new Vector3(0,-1.25f,0);

            //we want them to apo clos *right in front* of the enemy, so move the vector down by one which is about half the player's height
            StartCoroutine(MoveAndAttack(transform.position, targetPosition + minusVec));
        }
    }   

    /// <summary>
    /// The lerp factor is elapsed seconds and Vector3.Lerp clamps it at 1, so the run always lasts
    /// at most one second whatever the distance. It stops once within 2 units, and a target already
    /// that close is attacked at once.
    /// </summary>
    IEnumerator MoveAndAttack(Vector3 source, Vector3 target)
    {        
        adventurerController.setAnimation(Animation.run1, true);
        float startTime = Time.time;
        while (Vector3.Distance(this.transform.position,target) > 2f) //technically, we aren't *too* close - stop a couple feet away
        {
            //slowly lerps the player from the source toward the target value
            this.transform.position = Vector3.Lerp(source, target, Time.time -startTime);
            yield return null;
        }
        yield return StartCoroutine(Attack(target));
    }

    /// <summary>
    /// Same one-second clamped lerp as MoveAndAttack, then calls followingMethod directly without
    /// waiting for it.
    /// </summary>
    IEnumerator MoveAndAction(Vector3 source, Vector3 target, System.Action followingMethod)
    {
        FaceTarget(this.gameObject.transform.position, target);
        adventurerController.setAnimation(Animation.run1, true);
        float startTime = Time.time;
        while (Vector3.Distance(this.transform.position,target) > 2f) //technically, we aren't *too* close - stop a couple feet away
        {
            //slowly lerps the player from the source toward the target value
            this.transform.position = Vector3.Lerp(source, target, Time.time - startTime);
            yield return null;
        }
        followingMethod();
    }

    public void QuickStrike()
    {
        Debug.Log("Quick strizzike");
        // Charges the cost of the quick_strike skill, whichever slot it is in.
        incMP(activeSkills.Find(s => s.name == "quick_strike").cost*-1,true);
        adventurerController.setAnimation(Animation.quick_strike,false);
    }

    /// <summary>
    /// Only x is compared, so lowering the target by 2 units does not change the result. Equal x
    /// values leave facing as it is.
    /// </summary>
    public void FaceTarget(Vector3 source, Vector3 target)
    {
        target += new Vector3(0,-2f,0);
        if(source.x < target.x)
        {
            setFacing(Movement.right);
        }
        if(source.x > target.x)
        {
            setFacing(Movement.left);
        }
    }

    /// <summary>
    /// Picks and plays a random attack animation and, for ranged attackers, spawns projectiles.
    /// Damage is not applied here; it comes from processHit when the animation calls it.
    /// </summary>
    IEnumerator Attack(Vector3 targetPosition)
    {
        //do the animation part here
        Animation randomAttack = getRandomAttack();
        adventurerController.setAnimation(randomAttack, true);

        //Visuals and animation for all ranged attacks
        if(baseStats.isRanged)
        {
           RangedAttackVisuals(targetPosition, randomAttack);
        }

        yield return new WaitForSeconds(1f);
    }

    /// <summary>
    /// For one adventurer type this spawns a Fireball seeking the target, and attack2 adds a second
    /// one from a higher offset. Each projectile gets this adventurer for its damage. The other
    /// handled type only prints here, and its visuals come from CustomAttackVisuals.
    /// </summary>
    private void RangedAttackVisuals(Vector3 targetPosition, Animation attackAnimationUsed)
    {
        switch(adventurerType)
        {
            case AdventurerType.SorceressZakira:
                print("Try to cast a fireball");
                GameObject projectile = Instantiate(Resources.Load("Fireball")) as GameObject;
                ProjectileMoveAndExplode pme = projectile.GetComponent<ProjectileMoveAndExplode>();
                pme.CallSeek(transform.position + new Vector3 (.5f,1,0), targetPosition);
                pme.UseAdventurerDamage(this);

                if(attackAnimationUsed == Animation.attack2)
                {
                    GameObject projectile2 = Instantiate(Resources.Load("Fireball")) as GameObject;
                    ProjectileMoveAndExplode pme2 = projectile2.GetComponent<ProjectileMoveAndExplode>();
                    pme2.CallSeek(transform.position + new Vector3 (0,1.5f,0), targetPosition);
                    pme2.UseAdventurerDamage(this);
                }
            break;

            case AdventurerType.ScottGradog:
                print("try to make gunshot particles");
            break;
        }
    }

    /// <summary>
    /// Called from the attack animation; it needs targettedEnemy to be set. isCrit is cleared
    /// before the roll because attackVisuals reads it. Example: roll 30 against defense 10 gives
    /// -20, and a crit doubles it to -40 before it reaches the enemy's incHP.
    /// </summary>
    public void processHit() //connects to the adventurer controller animation
    {
        print("TODO: Make Skills Have a Special Sound here - or Overload");
        AudioManager.Instance.playAttackSound(baseStats.hitSoundType);

        CustomAttackVisuals();

        

        //process the hit, hurt the enemy
        isCrit = false;

        float amtToHurt = calculateAttackDamage(currentStats.atkMin, currentStats.atkMax, targettedEnemy.currentStats.def);
        // Random.Range with ints is 0 to 99, so crit 10 gives 10 chances in 100.
        if(Random.Range(0,100) < currentStats.crit) //if crit, set is crit true, damageInflicted*2
        {
            amtToHurt = criticalHit(amtToHurt);
        }
        targettedEnemy.incHP(amtToHurt);
        attackVisuals(targettedEnemy.transform.position, amtToHurt);
    }

    private void CustomAttackVisuals()
    {
        switch(adventurerType)
        {
            case AdventurerType.ScottGradog:
                GameObject gs = Instantiate(Resources.Load("GunShot")) as GameObject;
                print("played gradog gunshot particles now");
                // The gunshot effect is placed at the attackParticles object, so that object must
                // be assigned for this type.
                gs.transform.position = attackParticles.transform.position;
            break;

        }
    }

    float criticalHit (float _damageInflicted)
    {
        isCrit = true;
        return(_damageInflicted*2);
    }

    public void attackVisuals (Vector3 _position, float _damageInflicted)
    {
        GameObject hitParticles = Instantiate(Resources.Load("HitEffect")) as GameObject;
        hitParticles.transform.position = _position + new Vector3 (0, 1f, 0);
        // The camera shakes only for a critical hit on a boss.
        if(isCrit & targettedEnemy.enemyType == EnemyType.boss)
        {
            CameraManager.Instance.callCameraShake(2f);
        }
        UIManager.Instance.damagePopup(_position, _damageInflicted, DamagePopup.yellowtext, isCrit);
    }

    /// <summary>
    /// Returns defense minus the roll, so the result is negative for damage, in the form incHP
    /// expects. Example: a roll of 30 against defense 10 gives -20. A defense above the roll gives
    /// 0, a hit that takes nothing.
    /// </summary>
    public float calculateAttackDamage(float _atkMin, float _atkMax, float enemyDefense)
    {
        float theHit = UnityEngine.Random.Range(_atkMin, _atkMax);
        return Mathf.Min((theHit - enemyDefense)*-1, 0);
    }

    private Animation getRandomAttack()
    {
        int randomInt = 0;
        // The int overload excludes the upper bound, so adding 1 includes maxAttacks. For example,
        // maxAttacks 3 gives 1 to 3, and values above 10 fall back to attack1.
        randomInt = Random.Range(1,adventurerController.maxAttacks+1);
       
        switch(randomInt)
        {
            case 1:
                return(Animation.attack1);
            case 2:
                return(Animation.attack2);
            case 3:
                return(Animation.attack3);
            case 4:
                return(Animation.attack4);
            case 5:
                return(Animation.attack5);
            case 6:
                return(Animation.attack6);
            case 7:
                return(Animation.attack7);
            case 8:
                return(Animation.attack8);
            case 9:
                return(Animation.attack9);
            case 10:
                return(Animation.attack10);
            default:
                return(Animation.attack1);
        }
    }

    public void callReturnHome()
    {
        // Lifebar fading runs in parallel with the trip home and gets the current target as its
        // argument.
        StartCoroutine(ReturnHome(this.transform.position, homePosition.transform.position));
        if(targettedEnemy != null) StartCoroutine(delayedFadeOutEnemyLifebar(targettedEnemy));
    }

    /// <summary>
    /// Dead adventurers are only retagged and never move, so they never add to
    /// adventurersArrivedToBattle.
    /// </summary>
    public void callMoveToPosition()
    {
        if(currentStats.characterState == CharacterState.dead)
        {
            this.gameObject.transform.tag = "DeadAdventurer";
        }
        else
        {
            this.adventurerController.isHome = false;
            StartCoroutine(MoveToPosition(this.transform.position, homePosition.transform.position));
        }
    }

    /// <summary>
    /// Moves a fixed step per frame, so speed depends on frame rate. The loop ends only once x
    /// reaches the target's x, which needs the adventurer to start left of home. At half hp or less
    /// it uses a slower run: hpMax 100 and hp 50 gives run3 at 0.05 per frame.
    /// </summary>
    IEnumerator MoveToPosition(Vector3 source, Vector3 target)
    {
        //only called ONCE, at the start of the battle. Animates the movement
        adventurerController.setAnimation(Animation.run1, true);
        float runSpeed = .15f; //reduced if injured
        if(currentStats.hp <= currentStats.hpMax/2f)
        {
            adventurerController.setAnimation(Animation.run3, true);
            runSpeed = .05f;
        }

        //runspeed is changed a little so if you lose more than one, they may arrive in a different order
        runSpeed += Random.Range(-.01f, .01f);
        float startTime = Time.time;        

        while (this.transform.position.x < (target.x))
        {
            this.transform.position += new Vector3(runSpeed,0,0);
            yield return null;
        }
        adventurerController.isHome = true;
        adventurerController.setAnimation(Animation.idle, looping: true);
        if(BattleManager.Instance != null)
        {
            BattleManager.Instance.adventurersArrivedToBattle += 1;
        }
    }

    /// <summary>
    /// Lerps home over one second, then returns the turn to player input and idles.
    /// </summary>
    IEnumerator ReturnHome(Vector3 source, Vector3 target)
    {
        
        adventurerController.setAnimation(Animation.run2, true);
        float startTime = Time.time;
        while (Vector3.Distance(this.transform.position,target) > .1f)
        {
            //slowly lerps the player from the source toward the target value
            this.transform.position = Vector3.Lerp(source, target, (Time.time -startTime)/1f);
            yield return null;
        }
        BattleManager.Instance.adventurerStepComplete = true;
        BattleManager.Instance.turnState = TurnState.PLAYERINPUT;
        adventurerController.setAnimation(Animation.idle, true);
    }

     /// <summary>
     /// Moves like ReturnHome but does not touch battle state or animation at the end.
     /// </summary>
     IEnumerator ReturnHome(Vector3 source, Vector3 target, bool skipStepComplete)
    {
        
        adventurerController.setAnimation(Animation.run2, true);
        float startTime = Time.time;
        while (Vector3.Distance(this.transform.position,target) > .1f)
        {
            //slowly lerps the player from the source toward the target value
            this.transform.position = Vector3.Lerp(source, target, (Time.time -startTime)/1f);
            yield return null;
        }
    }

    IEnumerator delayedFadeOutEnemyLifebar(Enemy enemy)
    {
        yield return new WaitForSeconds(3f);
        // Uses the argument, the enemy targeted when the hero turned home, whatever is targeted
        // after the 3 s wait.
        enemy.enemyCanvas.lockLifebarVisible = false;
    }

    /// <summary>
    /// Rotates 180 degrees about Y only on a real change, so repeated calls with the same direction
    /// do nothing.
    /// </summary>
    public void setFacing(int i)
    {
        bool change = false;
        if(facing != i)
        {
            change = true;
        }
        if(change)
        {
            //rotate
            facing = i;
            this.transform.Rotate(Vector3.up * 180);
        }
    }  

    /// <summary>
    /// The leader is never hidden; for any other adventurer, true shows the renderer and false
    /// hides it.
    /// </summary>
    public void OnHideAdventurers(bool b)
    {
        if(leadingAdventurer.enabled) return;
        else this.GetComponent<MeshRenderer>().enabled = b;
    }

    public void toggleSelector(bool _b)
    {
        selector.SetActive(_b);
    }

    /// <summary>
    /// Unity message sent after a scene loads; it undoes the hiding done in Start.
    /// </summary>
    void OnLevelWasLoaded()
    {
        this.mr.enabled = true;
    }
}
