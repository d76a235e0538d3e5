/*
 * Runs a turn-based battle as a scene singleton. It picks the chosen map's wave list, runs the
 * party onto the field and spawns each wave, then alternates a player input turn with an enemy
 * turn. Control moves through EventManager events and chained coroutines that poll shared public
 * flags each frame and reset them once seen. Each handover waits until every unit is back home.
 * When no enemy objects remain, the party moves to the next wave position and StartWave runs
 * again; after the last wave the Victory scene loads, and a party defeat loads the Defeat scene.
 * turnCount only rises in startPlayerTurn, which also clears expired cooldowns and processes
 * buffs.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BattleManager : MonoBehaviour {
    /// <summary>
    /// Items still cooling down; an entry stays until ClearCooldowns sees its nextAvailableTurn at
    /// or below turnCount.
    /// </summary>
    public List<ItemCooldown> itemCooldowns = new List<ItemCooldown>();
    /// <summary>
    /// Skills still cooling down, keyed by skill name rather than an ID, with the same removal rule
    /// as the item list.
    /// </summary>
    public List<SkillCooldown> skillCooldowns = new List<SkillCooldown>();
    /// <summary>
    /// Global buff list walked by ProcessTurnBasedBuffs each player turn; adventurer and enemy
    /// buffs share it and are told apart by entityType.
    /// </summary>
    public List<Buff> buffs = new List<Buff>();
    /// <summary>
    /// Raised by one only in startPlayerTurn when it is asked to increment; cooldown and buff
    /// expiry turns are compared against it.
    /// </summary>
    public int turnCount;
    public Target currentTarget;
    public GameObject[] battleMaps;
    /// <summary>
    /// True while the getAdventurerInputs loop is active; startPlayerTurn and the handover in
    /// delayedStartPlayerTurn read it so that only one input loop runs.
    /// </summary>
    public bool getAdventurerInputsRunning = false;
    private IEnumerator getAdvInputs;
    /// <summary>
    /// Set by callPartyDefeated; enemyTurnBySize stops issuing attacks once it is true.
    /// </summary>
    public bool inputLocked;
    public bool partyDefeated;
    /// <summary>
    /// Set by checkEnemiesDoneAttacking once every enemy reports a waiting input state, and cleared
    /// before each small-enemy pass.
    /// </summary>
    public bool allEnemiesAreDone = false;
    public bool adventurerBuffsComplete = false;
    /// <summary>
    /// Reset to zero by AllAdventurersInPlace, which holds the first wave until it reaches the
    /// active adventurer count.
    /// </summary>
    public int adventurersArrivedToBattle;
    /// <summary>
    /// Waves of the chosen map in order; the wave with 1-based currentWaveNumber N sits at index N
    /// - 1.
    /// </summary>
    public List<Wave> currentMapWaves = new List<Wave>();

    private static BattleManager _instance;

    /// <summary>
    /// The six spawn lists of the current wave, taken from it in StartWave and read back by
    /// isLeftSideEnemies and isRightSideEnemies.
    /// </summary>
    [HideInInspector] public List<EnemySpawn> leftLarge = new List<EnemySpawn>();
    [HideInInspector] public List<EnemySpawn> rightLarge = new List<EnemySpawn>();
    [HideInInspector] public List<EnemySpawn> leftMedium = new List<EnemySpawn>();
    [HideInInspector] public List<EnemySpawn> rightMedium = new List<EnemySpawn>();
    [HideInInspector] public List<EnemySpawn> leftSmall = new List<EnemySpawn>();
    [HideInInspector] public List<EnemySpawn> rightSmall = new List<EnemySpawn>();

    /// <summary>
    /// Shuffled adventurer order of the latest player turn, also used by TurnOffAllSelectors.
    /// </summary>
    private GameObject[] randomizedAdventurers;
    private bool bypassRemainingInputs = false;

    /// <summary>
    /// Debug overlay that shows the turn counter when admin control is on.
    /// </summary>
    private void OnGUI() {
        if (GameManager.Instance.ADMINCONTROL) {
            GUI.Label(new Rect(1500, 30, 120, 100), "Turn Counter:" + turnCount);
        }
    }

    /// <summary>
    /// Lazily finds the scene's BattleManager on first access and caches it; the result stays null
    /// if no BattleManager is in the scene.
    /// </summary>
    public static BattleManager Instance {
        get {
            //then try to find the manager in the scene
            if (_instance == null) {
                _instance = FindObjectOfType<BattleManager>();
            }
            return _instance;
        }
    }

    /// <summary>
    /// Battle phase: WAITING at start and for half a second before enemy input, RUNNING during the
    /// run-in and wave moves, PLAYERINPUT and ENEMYINPUT during the turns.
    /// </summary>
    public TurnState turnState;
    /// <summary>
    /// Handshake flags: a waiter coroutine polls its flag every frame and sets it back to false
    /// once it sees true, so each wait needs a fresh signal.
    /// </summary>
    public bool stepComplete;
    public bool l2StepComplete = false;
    public bool adventurerStepComplete = false;
    public bool enemyStepComplete = false;
    /// <summary>
    /// Adventurer whose selector is on and whose input is awaited, exposed through
    /// getActiveAdventurer.
    /// </summary>
    private Adventurer activeAdventurer;
    /// <summary>
    /// 1-based wave number; it must be at least 1 when StartWave runs, since trueWaveNumber
    /// subtracts one to index currentMapWaves.
    /// </summary>
    public int currentWaveNumber;

    // Use this for initialization
    void Start() {
        turnState = TurnState.WAITING;
    }

    /// <summary>
    /// Subscriptions follow enable and disable, so a disabled manager stops reacting to spawn and
    /// input events and a re-enabled one does not add its handlers twice.
    /// </summary>
    private void OnEnable() {
        EventManager.spawnComplete += spawnComplete;
        EventManager.playerInputComplete += playerInputComplete;
        EventManager.enemyInputComplete += enemyInputComplete;
    }

    private void OnDisable() {
        EventManager.spawnComplete -= spawnComplete;
        EventManager.playerInputComplete -= playerInputComplete;
        EventManager.enemyInputComplete -= enemyInputComplete;
    }

    /// <summary>
    /// Worked example: at turnCount 5 with a cooldown of 2 the entry gets nextAvailableTurn 8, and
    /// ClearCooldowns drops it once startPlayerTurn raises turnCount to 8.
    /// </summary>
    public void AddCooldownItem(Item item) {
        ItemCooldown cool = new ItemCooldown();
        cool.id = item.ID;
        cool.nextAvailableTurn = turnCount + item.cooldown + 1;//cool for 2 turns means it activates 3 turns in the future
        itemCooldowns.Add(cool);
    }

    public void AddCooldownSkill(Skill skill) {
        SkillCooldown cool = new SkillCooldown();
        cool.skillName = skill.name;
        cool.nextAvailableTurn = turnCount + skill.cooldown + 1;//cool for 2 turns means it activates 3 turns in the future
        skillCooldowns.Add(cool);
    }

    /// <summary>
    /// Runs right after turnCount is raised; each list is walked backwards so indices stay valid
    /// while entries are removed.
    /// </summary>
    public void ClearCooldowns() {

        //items
        for (int i = itemCooldowns.Count - 1; i >= 0; i--) {
            if (itemCooldowns[i].nextAvailableTurn <= turnCount) {
                itemCooldowns.Remove(itemCooldowns[i]);
            }
        }

        //skills
        for (int i = skillCooldowns.Count - 1; i >= 0; i--) {
            if (skillCooldowns[i].nextAvailableTurn <= turnCount) {
                skillCooldowns.Remove(skillCooldowns[i]);
            }
        }

    }

    /// <summary>
    /// Places the battle grid on the first wave's position; currentMapWaves must already be filled,
    /// which StartMap does before calling it.
    /// </summary>
    public void SetBattleGridFirstTime() {

        Vector3 newPosition = currentMapWaves[0].gameObject.transform.position;
        BattleGrid.Instance.moveGrid(newPosition);

    }

    /// <summary>
    /// Puts each adventurer at the first wave's x position, shifted by a random amount within 2
    /// units of -initialRunningDistance, then sends them to their grid places. Example: with
    /// initialRunningDistance 10, each adventurer starts 8 to 12 units left of the wave.
    /// </summary>
    public void RunOntoBattle() {
        int runDistance = -currentMapWaves[0].initialRunningDistance;
        turnState = TurnState.RUNNING;
        GameObject[] adventurers = GameObject.FindGameObjectsWithTag("Adventurer");
        // Shuffling gives the adventurers a different order of starting positions and move calls
        // each battle.
        adventurers = Utilities.shuffle(adventurers);
        foreach (GameObject advO in adventurers) {
            Adventurer adv = advO.GetComponent<Adventurer>();
            adv.transform.position = new Vector3(currentMapWaves[0].transform.position.x, adv.transform.position.y, adv.transform.position.z);
            adv.gameObject.transform.position += new Vector3(Random.Range(runDistance - 2f, runDistance + 2f), 0, 0);
            adv.setFacing(Movement.right);
            adv.selector.SetActive(false);
            adv.callMoveToPosition();
        }
        // The camera is moved by +initialRunningDistance on x, for example 10 units right for a
        // distance of 10.
        CameraManager.Instance.currentCamera.transform.position += new Vector3(-runDistance, 0, 0);
    }

    public void StartMap() {

        // Turns on the scene object for the selected map and takes that map's wave list;
        // battleMaps must hold the maps at indices 0 to 12 in this order. A map value with no case
        // activates nothing and leaves currentMapWaves as it was.
        switch (GameManager.Instance.currentBattleMap) {
            case BattleMap.TomatoBattlefield:
                battleMaps[0].SetActive(true);
                currentMapWaves = WaveManager.Instance.TomatoBattlefieldWaves;
                break;
            case BattleMap.RailroadJunction:
                battleMaps[1].SetActive(true);
                currentMapWaves = WaveManager.Instance.RailroadJunctionWaves;
                break;
            case BattleMap.BlueberryGardens:
                battleMaps[2].SetActive(true);
                currentMapWaves = WaveManager.Instance.BlueberryGardens;
                break;
            case BattleMap.BloodboundPathway:
                battleMaps[3].SetActive(true);
                currentMapWaves = WaveManager.Instance.BloodboundPathway;
                break;
            case BattleMap.ShrineOfBones:
                battleMaps[4].SetActive(true);
                currentMapWaves = WaveManager.Instance.ShrineOfBones;
                break;
            case BattleMap.DeveloperTestArea:
                battleMaps[5].SetActive(true);
                currentMapWaves = WaveManager.Instance.DeveloperTestArea;
                break;
            case BattleMap.TravelersShortcut:
                battleMaps[6].SetActive(true);
                currentMapWaves = WaveManager.Instance.TravelersShortcut;
                break;
            case BattleMap.FearedOblivion:
                battleMaps[7].SetActive(true);
                currentMapWaves = WaveManager.Instance.FearedOblivion;
                break;
            case BattleMap.SpikedOutskirts:
                battleMaps[8].SetActive(true);
                currentMapWaves = WaveManager.Instance.SpikedOutskirts;
                break;
            case BattleMap.ChiefsTent:
                battleMaps[9].SetActive(true);
                currentMapWaves = WaveManager.Instance.ChiefsTent;
                break;
            case BattleMap.StrangeSwamp:
                battleMaps[10].SetActive(true);
                currentMapWaves = WaveManager.Instance.StrangeSwamp;
                break;
            case BattleMap.LurkingSwamp:
                battleMaps[11].SetActive(true);
                currentMapWaves = WaveManager.Instance.LurkingSwamp;
                break;
            case BattleMap.ToadKingdomEntrance:
                battleMaps[12].SetActive(true);
                currentMapWaves = WaveManager.Instance.ToadKingdomEntrance;
                break;

        }

        // Order matters: the grid is placed first, and StartCoroutine runs AllAdventurersInPlace
        // up to its first yield at once, so the arrival counter is zeroed before RunOntoBattle
        // sends anyone moving.
        SetBattleGridFirstTime();
        StartCoroutine(AllAdventurersInPlace());

        Instance.RunOntoBattle();
        BattleCanvas.Instance.setMapCircles();
    }

    /// <summary>
    /// Polls every frame until the arrival counter reaches the active adventurer count, then starts
    /// the wave and switches to the battle camera 1.5 seconds later.
    /// </summary>
    private IEnumerator AllAdventurersInPlace() {

        adventurersArrivedToBattle = 0;
        while (adventurersArrivedToBattle < AdventurerManager.Instance.GetTotalActiveAdventurers())
        {

            yield return null;

        }
        // Invoke calls a method by name with no arguments, which is why the parameterless
        // StartWave overload forwards currentWaveNumber.
        Invoke("StartWave", 1.5f);
        Invoke("SetBattleCam", 1.5f);

    }

    /// <summary>
    /// Converts the 1-based wave number to a list index, so wave 1 is index 0.
    /// </summary>
    public int trueWaveNumber() {
        return currentWaveNumber - 1;
    }

    /// <summary>
    /// Passing null and false releases the camera from following any target.
    /// </summary>
    public void SetBattleCam() {
        CameraManager.Instance.followTarget(null, false);
    }

    public void StartWave() {
        StartWave(currentWaveNumber);
    }

    /// <summary>
    /// Shows the wave number, loads the wave's six spawn lists and enemy cap, asks Spawner to fill
    /// the grid, then turns the camera and adventurers toward the sides that hold enemies.
    /// </summary>
    public void StartWave(int _waveNumber) {

            BattleCanvas.Instance.callWaveFlyBy(_waveNumber);
            BattleCanvas.Instance.currentWavePermanent.text = _waveNumber.ToString();

            // The list references are assigned rather than copied, so these fields hold the wave's
            // own lists.
            leftLarge = currentMapWaves[trueWaveNumber()].leftLarge;
            rightLarge = currentMapWaves[trueWaveNumber()].rightLarge;
            leftMedium = currentMapWaves[trueWaveNumber()].leftMedium;
            rightMedium = currentMapWaves[trueWaveNumber()].rightMedium;
            leftSmall = currentMapWaves[trueWaveNumber()].leftSmall;
            rightSmall = currentMapWaves[trueWaveNumber()].rightSmall;

        int totalEnemiesAllowed = currentMapWaves[trueWaveNumber()].totalEnemiesAllowed;

            Spawner.Instance.spawnBattleGrid(leftLarge, rightLarge, leftMedium, rightMedium, leftSmall, rightSmall, totalEnemiesAllowed);

            // Sides are judged from the spawn lists, not from spawned enemies; a side counts when
            // any of its three size lists has an entry.
            bool isLeft = isLeftSideEnemies();
            bool isRight = isRightSideEnemies();
            bool isBoth;
            if (isLeft && isRight) {
                isBoth = true;
            } else {
                isBoth = false;
            }
            CameraManager.Instance.setBattleCameraSide(isLeft, isRight);
            setAllAdventurersFacing(isLeft, isRight, isBoth);

    }

    /// <summary>
    /// True when leftLarge, leftMedium or leftSmall has an entry; isRightSideEnemies applies the
    /// same test to the right lists.
    /// </summary>
    private bool isLeftSideEnemies() {
        bool _isLeft = false;
        if (leftLarge.Count > 0) {
            _isLeft = true;
        }
        if (leftMedium.Count > 0) {
            _isLeft = true;
        }
        if (leftSmall.Count > 0) {
            _isLeft = true;
        }
        return _isLeft;
    }

    private bool isRightSideEnemies() {
        bool _isRight = false;
        if (rightLarge.Count > 0) {
            _isRight = true;
        }
        if (rightMedium.Count > 0) {
            _isRight = true;
        }
        if (rightSmall.Count > 0) {
            _isRight = true;
        }
        return _isRight;
    }


    /// <summary>
    /// Runs when player input ends: once every adventurer is home, the enemy turn starts if any
    /// non-dying enemy remains, and otherwise the next player turn starts directly.
    /// </summary>
    private void playerInputComplete() {
        print("Event:PlayerInputComplete");
        if (GetLivingEnemiesRemaining() > 0) {
            StartCoroutine(CheckAllAdventurersHome(CallStartEnemyTurn));
        } else {
            StartCoroutine(CheckAllAdventurersHome(CallStartPlayerTurn));
        }
    }

    /// <summary>
    /// Counts Enemy-tagged objects whose EnemyController is not dying, so an enemy still tagged
    /// while it plays its death is left out.
    /// </summary>
    public int GetLivingEnemiesRemaining() {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        int totalEnemies = 0;
        foreach (GameObject eo in enemies) {
            EnemyController e = eo.GetComponent<EnemyController>();
            if (!e.isDying) {
                totalEnemies++;
            }
        }
        return totalEnemies;
    }

    /// <summary>
    /// Runs when enemy input ends; the next player turn, which raises the turn counter, starts only
    /// after every enemy is home.
    /// </summary>
    private void enemyInputComplete() {
        print("Event:EnemyInputComplete");
        StartCoroutine(AllEnemiesHomeStartPlayerTurn());
    }

    private IEnumerator AllEnemiesHomeStartPlayerTurn() {
        Debug.Log("AllEnemiesHomeStartPlayerTurn()");
        while (!CheckAllEnemiesHome()) {
            yield return null;
        }
        Debug.Log("StartPlayerTurn");
        StartCoroutine(delayedStartPlayerTurn(true, 0));

    }

    /// <summary>
    /// Returns false at the first enemy away from home; with no Enemy-tagged objects it returns
    /// true.
    /// </summary>
    public bool CheckAllEnemiesHome() {

        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject eO in enemies) {
            EnemyController eC = eO.GetComponent<EnemyController>();
            if ((!eC.isHome)) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Polls each frame until all adventurers are home, waits another 0.1 seconds, then runs
    /// followingMethod; every turn and wave handover goes through it.
    /// </summary>
    private IEnumerator CheckAllAdventurersHome(System.Action followingMethod) {
        Debug.Log("Check All Adventurers Home()");
        while (!AllAdventurersHome()) {
            yield return null;
        }
        Debug.Log("All adventurers home completed");
        yield return new WaitForSeconds(0.1f);
        followingMethod();
    }

    /// <summary>
    /// Returns false at the first adventurer away from home; with no Adventurer-tagged objects it
    /// returns true.
    /// </summary>
    public bool AllAdventurersHome() {

        GameObject[] adventurers = GameObject.FindGameObjectsWithTag("Adventurer");
        foreach (GameObject advO in adventurers) {
            AdventurerController advC = advO.GetComponent<AdventurerController>();
            if ((!advC.isHome)) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Runs adventurer buffs and waits for them, then waits for the party to be home before
    /// starting the player turn. incrementTurnCounter is false after a spawn and true after an
    /// enemy turn.
    /// </summary>
    private IEnumerator delayedStartPlayerTurn(bool incrementTurnCounter, float delay) {
        Debug.Log("delayed start player turn()");
        StartAdventurerBuffs();
        yield return WaitForAdventurerBuffs();

        // A hero already acting (WAITING) in the player turn that ran through the wave change keeps
        // that turn.
        StartCoroutine(CheckAllAdventurersHome(() => { if (!getAdventurerInputsRunning || turnState != TurnState.WAITING) startPlayerTurn(incrementTurnCounter); }));
    }

    /// <summary>
    /// After a wave spawns, the next player turn starts without raising turnCount, and any boss
    /// gets a camera zoom.
    /// </summary>
    private void spawnComplete() {
        Debug.Log("Spawn Complete Called");
        StartCoroutine(delayedStartPlayerTurn(false, 2.0f));
        checkForBosses();
    }

    /// <summary>
    /// Each Enemy-tagged boss gets its own zoom call, so a wave with two bosses triggers two zooms.
    /// </summary>
    private void checkForBosses() {
        Debug.Log("Check For Bosses");
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");
        foreach (GameObject eO in enemies) {
            Enemy e = eO.GetComponent<Enemy>();
            if (e.enemyType == EnemyType.boss) {
                //its a boss, zoom in the camera
             
                CameraManager.Instance.callCameraZoomIn(eO, e.title, e.enemyCanvas);//boss camera zoom
            }
        }
    }



    private IEnumerator WaitForAdventurerBuffs() {

        while (!adventurerBuffsComplete) {
            yield return null;
        }
    }

    /// <summary>
    /// adventurerBuffsComplete ends true before this returns, so the following
    /// WaitForAdventurerBuffs does not hold the turn.
    /// </summary>
    private void StartAdventurerBuffs() {

        adventurerBuffsComplete = false;
        print("****Play adventurer buffs");
        IEnumerable<Buff> adventurerBuffs = buffs.Where(buff => buff.entityType == EntityType.adventurer);

        adventurerBuffsComplete = true;
    }


    /// <summary>
    /// Public entry used as a callback; it starts a player turn that raises turnCount.
    /// </summary>
    public void CallStartPlayerTurn() {
        startPlayerTurn(true);
    }

    /// <summary>
    /// Raises the turn and frees expired cooldowns when asked, processes buffs, then shuffles the
    /// adventurers and starts a fresh input loop.
    /// </summary>
    private void startPlayerTurn(bool incrementTurnCounter) {

        if (incrementTurnCounter) {
            turnCount++;
            ClearCooldowns();
        }
        //process buffs
        ProcessTurnBasedBuffs();
        turnState = TurnState.PLAYERINPUT;
        randomizedAdventurers = GameObject.FindGameObjectsWithTag("Adventurer");

        randomizedAdventurers = Utilities.shuffle(randomizedAdventurers);


        // StopAllCoroutines halts every coroutine this component started, not only the old input
        // loop, so any other wait in progress also ends here.
        if (getAdventurerInputsRunning) {//makes sure inputs are only running once at a time
            Debug.Log("WARNING - Stop All Coroutines would have run here - probably an error()");
            StopAllCoroutines();
            getAdventurerInputsRunning = false;
        }
        StartCoroutine(getAdventurerInputs(randomizedAdventurers));
    }

    /// <summary>
    /// Ends each buff whose finalTurn equals turnCount after applying its effect. Ending is
    /// deferred to a second loop so buffs does not change while it is enumerated. Example: a burn
    /// with finalTurn 6 still deals damage at turnCount 6 and is then ended.
    /// </summary>
    private void ProcessTurnBasedBuffs() {
        //all buffs here are global and not adventurer/enemy specific
        List<Buff> expiredBuffs = new List<Buff>();
        foreach (Buff b in buffs) {
            if (b.finalTurn == turnCount) {
                //buff is over
                expiredBuffs.Add(b);
            }
            switch (b.effectType) {
                case EffectType.DamagePerTurn:

                    BuffDamagePerTurn(b);

                    break;
            }
        }
        foreach (Buff _expiredBuff in expiredBuffs) {
            SkillsManager.Instance.EndBuff(_expiredBuff);
        }
    }

    /// <summary>
    /// Applies one turn of damage from a buff; only burn on an enemy target does anything here.
    /// </summary>
    public void BuffDamagePerTurn(Buff _buff) {
        print("TODO: verify it removes all buffs from dying enemies so we dont get a bad reference here");
        //nullref fix
        if (_buff.targetEntity == null) {
            return;
        }

        //for now because there are no family buffs that damage adventurers anyway
        Enemy enemy;
        switch (_buff.buffType) {
            case BuffType.burn:
                // A dying enemy still holds its buffs and is not burned.
                if (_buff.entityType == EntityType.enemy && !_buff.targetEntity.GetComponent<EnemyController>().isDying) {
                    enemy = _buff.targetEntity.GetComponent<Enemy>();
                    DamageEnemy(enemy, _buff.damage, false);
                }
                break;
        }

    }

    /// <summary>
    /// Damage arrives as a positive amount and is negated for incHP and the hit visuals, so 5
    /// becomes -5.
    /// </summary>
    public void DamageEnemy(Enemy _enemy, float _damage, bool _isCrit) {
        _damage *= -1f;
        UIManager.Instance.attackVisuals(_enemy.gameObject.transform.position, _damage, _isCrit);
        _enemy.incHP(_damage);
    }


    /// <summary>
    /// Walks the shuffled adventurers one at a time, lighting each one's selector and waiting for
    /// adventurerStepComplete before moving on, then reports the end of player input.
    /// </summary>
    private IEnumerator getAdventurerInputs(GameObject[] _randomizedAdventurers) {
        Debug.Log("Get AdventurerInputs:");
        getAdventurerInputsRunning = true;
        foreach (GameObject _adventurerObject in _randomizedAdventurers) {

            activeAdventurer = _adventurerObject.GetComponent<Adventurer>();
            // A dead adventurer gets the flag preset, so its wait ends without any input.
            if (activeAdventurer.currentStats.characterState == CharacterState.dead) {
                adventurerStepComplete = true;
            }
            activeAdventurer.selector.SetActive(true);

            yield return AdventurerInputComplete();
            activeAdventurer.selector.SetActive(false);
        }

        // The running flag is cleared only after the completion call returns.
        EventManager.Instance.callPlayerInputComplete();
        getAdventurerInputsRunning = false;
    }


    private IEnumerator inputComplete() {
        while (!stepComplete) {
            yield return null;
        }
        stepComplete = false;
    }

    private IEnumerator EnemyStepComplete() {
        while (!enemyStepComplete) {
            yield return null;
        }
        enemyStepComplete = false;

    }

    /// <summary>
    /// Starts an extra waiter on adventurerStepComplete; whichever waiter sees the flag first
    /// clears it, so only one of them consumes a given signal.
    /// </summary>
    public void CallAdventurerInputComplete() {

        StartCoroutine(AdventurerInputComplete());

    }

    private IEnumerator AdventurerInputComplete() {
        while (!adventurerStepComplete) {
            yield return null;
        }
        print("adventurer step complete");
        adventurerStepComplete = false;

    }

    /// <summary>
    /// Waits for one size pass of enemyTurnBySize, which sets l2StepComplete at its end.
    /// </summary>
    private IEnumerator l2InputComplete() {
        while (!l2StepComplete) {
            yield return null;
        }
        l2StepComplete = false;
    }

    public Adventurer getActiveAdventurer() {
        return activeAdventurer;
    }

    public void CallStartEnemyTurn() {
        StartCoroutine(startEnemyTurn());
    }

    /// <summary>
    /// Holds WAITING for half a second, then runs the large, medium and small passes one after
    /// another, and reports the end of enemy input once the small pass is done.
    /// </summary>
    private IEnumerator startEnemyTurn() {
        Debug.Log("StartEnemyTurn()");
        turnState = TurnState.WAITING;
        yield return new WaitForSeconds(0.5f);
        turnState = TurnState.ENEMYINPUT;

        //choose get list of active enemies
        GameObject[] randomizedEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        Debug.Log("RandomizedEnemies.Count:" + randomizedEnemies.Length);
        // One shuffle is shared by all three passes, so the order within each size follows the
        // same random sequence.
        randomizedEnemies = Utilities.shuffle(randomizedEnemies);
        StartCoroutine(enemyTurnBySize(randomizedEnemies, EnemySize.large));
        yield return l2InputComplete();
        StartCoroutine(enemyTurnBySize(randomizedEnemies, EnemySize.medium));
        yield return l2InputComplete();
        StartCoroutine(enemyTurnBySize(randomizedEnemies, EnemySize.small));
        yield return l2InputComplete();
        EventManager.Instance.callEnemyInputComplete();

    }

    /// <summary>
    /// Each enemy of the wanted size picks a target and starts its attack. Large and medium enemies
    /// act one at a time; small enemies all start together, and the pass then waits until every
    /// enemy is back in the waiting state.
    /// </summary>
    private IEnumerator enemyTurnBySize(GameObject[] randomizedEnemies, EnemySize _desiredSize) {
        // Cleared first so a leftover signal cannot end the first enemy's wait early.
        enemyStepComplete = false;
        foreach (GameObject _enemyObj in randomizedEnemies) {
            // After a party defeat the rest of this pass is skipped, but the pass still sets
            // l2StepComplete so the enemy turn can finish.
            if (inputLocked) {
                print("inputLocked, skipping enemy turns");
                break;
            }
            Enemy _enemy = _enemyObj.GetComponent<Enemy>();
            if (_enemy.enemySize == _desiredSize) {
                // Ranged enemies may pick any living adventurer; melee enemies only pick
                // adventurers they can reach from their side.
                GameObject selectedAdventurer = randomLivingAdventurer(_enemyObj.GetComponent<Enemy>().battleGridPositionExact, _enemy.baseStats.isRanged);
                _enemyObj.GetComponent<EnemyController>().startAttackSequence(selectedAdventurer.transform.position, selectedAdventurer.GetComponent<Adventurer>());

                if (_desiredSize != EnemySize.small) {
                    yield return EnemyStepComplete();//WAIT HERE TO GIVE EACH UNIT BREATHING ROOM - DIRECTORS ORDER - Attemps to do ALL units of same size without this break were FAIL
                }

            }
        }

        // allEnemiesAreDone is cleared before each check, so every enemy turn waits for its own
        // small enemies.
        if (_desiredSize == EnemySize.small) {
            allEnemiesAreDone = false;
            StartCoroutine(checkEnemiesDoneAttacking());
            //if small - check if all finished
            yield return allEnemiesReturned();
            l2StepComplete = true;
        }
        if (_desiredSize != EnemySize.small) {
            l2StepComplete = true;
        }
    }

    private IEnumerator allEnemiesReturned() {
        while (!allEnemiesAreDone) {
            yield return null;
        }
    }

    /// <summary>
    /// Checks every half second and restarts itself until all Enemy-tagged objects report
    /// InputState.waiting; with no enemies left it succeeds on the first check.
    /// </summary>
    private IEnumerator checkEnemiesDoneAttacking() {

        yield return new WaitForSeconds(0.5f);
        GameObject[] currentEnemies = GameObject.FindGameObjectsWithTag("Enemy");
        bool allEnemiesWaiting = true;
        foreach (GameObject enem in currentEnemies)//make sure all enemies are in waiting
        {
            Enemy _enem = enem.GetComponent<Enemy>();
            if (_enem.currentStats.inputState != InputState.waiting)
                allEnemiesWaiting = false;
        }

        if (allEnemiesWaiting) {
            allEnemiesAreDone = true;
        } else {
            StartCoroutine(checkEnemiesDoneAttacking());
        }


    }

    /// <summary>
    /// Picks uniformly among living adventurers the enemy can hit, with melee reach set by the
    /// enemy's side. If the filter leaves nobody, it falls back to any living adventurer and
    /// ignores reach.
    /// </summary>
    private GameObject randomLivingAdventurer(BattleGridPositionExact position, bool rangedAttack) {

        bool isLeftSide = BattleGrid.Instance.isLeftSide(position);

        GameObject[] adventurers = GameObject.FindGameObjectsWithTag("Adventurer");
        List<GameObject> aliveAdventurers = new List<GameObject>();
        bool alive;
        foreach (GameObject adventObj in adventurers) {
            alive = true;
            Adventurer advent = adventObj.GetComponent<Adventurer>();
            if (advent.currentStats.characterState == CharacterState.dead) {
                alive = false;
            }
            if (!rangedAttack) {
                if (!checkAdventurerReachable(advent, isLeftSide)) {
                    alive = false;
                }
            } else {
                //we'll give ranged attacks the ability to reach anyone for now, we don't need AOES for right now anyway
            }
            if (alive) {
                aliveAdventurers.Add(adventObj);
            }

        }


        if (aliveAdventurers.Count > 0) {
            // Random.Range with ints excludes its upper bound, so the index stays within 0 to
            // Count - 1.
            return aliveAdventurers[Random.Range(0, aliveAdventurers.Count)];
        } else {
            return randomLivingAdventurerSimple();
        }

        
    }

    /// <summary>
    /// A left-side enemy cannot reach position one when leftAdventurers[0] is 1, nor position three
    /// when leftAdventurers[1] is 1. A right-side enemy checks positions zero and two against
    /// rightAdventurers in the same way. All other cases are reachable.
    /// </summary>
    private bool checkAdventurerReachable(Adventurer _adventurer, bool _isLeftSide) {
        bool reachable = true;
        if (_isLeftSide) {
            if (_adventurer.adventurerPosition == AdventurerPosition.one && BattleGrid.Instance.leftAdventurers[0] == 1) {
                print("Enemy cant reach right adventurer[0]:" + _adventurer.gameObject.name);
                return false;
            }
            if (_adventurer.adventurerPosition == AdventurerPosition.three && BattleGrid.Instance.leftAdventurers[1] == 1) {
                print("Enemy cant reach right adventurer[1]:" + _adventurer.gameObject.name);
                return false;
            }
        } else {
            if (_adventurer.adventurerPosition == AdventurerPosition.zero && BattleGrid.Instance.rightAdventurers[0] == 1) {
                print("Enemy cant reach left adventurer[0]:" + _adventurer.gameObject.name);
                return false;
            }
            if (_adventurer.adventurerPosition == AdventurerPosition.two && BattleGrid.Instance.rightAdventurers[1] == 1) {
                print("Enemy cant reach left adventurer[1]:" + _adventurer.gameObject.name);
                return false;
            }
        }
        return reachable;
    }

    /// <summary>
    /// Same living filter as randomLivingAdventurer, without the reach check.
    /// </summary>
    private GameObject randomLivingAdventurerSimple() {
        GameObject[] adventurers = GameObject.FindGameObjectsWithTag("Adventurer");
        List<GameObject> aliveAdventurers = new List<GameObject>();
        bool alive;
        foreach (GameObject adventObj in adventurers) {
            alive = true;
            Adventurer advent = adventObj.GetComponent<Adventurer>();
            if (advent.currentStats.characterState == CharacterState.dead) {
                alive = false;
            }


            if (alive) {
                aliveAdventurers.Add(adventObj);
            }

        }


        return aliveAdventurers[Random.Range(0, aliveAdventurers.Count)];
    }

    /// <summary>
    /// Called on an enemy death; the wave only ends once no Enemy-tagged object remains.
    /// </summary>
    public void registerEnemyDeath() {

        CheckRemainingEnemies();

    }

    private void CheckRemainingEnemies() {
        GameObject[] enemies = GameObject.FindGameObjectsWithTag("Enemy");

        // Unlike GetLivingEnemiesRemaining, this counts every tagged object, dying or not.
        if (enemies.Length <= 0) {
            Debug.Log("Should be after inc wave");
            StartCoroutine(CheckAllAdventurersHome(CallCheckEnemiesIsEmpty));
        }
    }

    public void CallCheckEnemiesIsEmpty() {
        StartCoroutine(CheckEnemiesIsEmpty());
    }

    /// <summary>
    /// Marks the cleared wave on the map circles, then moves the party to the next wave or ends the
    /// battle. Example: with 3 waves and currentWaveNumber 2, index 2 is the next wave; at
    /// currentWaveNumber 3 the check fails and the victory path runs.
    /// </summary>
    private IEnumerator CheckEnemiesIsEmpty() {

        BattleCanvas.Instance.fillCircle(trueWaveNumber());
        if (currentWaveNumber < currentMapWaves.Count) {
            turnState = TurnState.RUNNING;
            // Waves flagged NoRunning keep the party in place and only wait for them to settle.
            if (!currentMapWaves[currentWaveNumber].NoRunning) {
                Vector3 newPosition = currentMapWaves[currentWaveNumber].gameObject.transform.position;

                // After a one-second pause the camera follows its marker while the grid, scrolling
                // camera and marker move to the next wave's position.
                yield return new WaitForSeconds(1);
                CameraManager.Instance.followTarget(CameraManager.Instance.cameraMarker, true);
                BattleGrid.Instance.moveGrid(newPosition);
                CameraManager.Instance.updateScrollingCamera(newPosition);
                CameraManager.Instance.callMoveCameraMarker(newPosition);

                moveAdventurers();
            } else {
                Debug.Log("MoveAdventurerNoRunning");
                moveAdventurersNoRunning();
            }
        } else {
            Celebrate();
            // The Victory scene loads 3 seconds after the victory animation starts.
            Invoke("FinalWave", 3.0f);
        }

    }

    private void Celebrate() {
        List<Adventurer> adventurers = GetAllLivingAdventurers();
        foreach (Adventurer adv in adventurers) {
            adv.adventurerController.setAnimation(Animation.victory, true);
        }
    }

    /// <summary>
    /// Returns the Adventurer components of tagged objects not in the dead state; the list is empty
    /// when all of them are dead.
    /// </summary>
    public List<Adventurer> GetAllLivingAdventurers() {
        GameObject[] adventurers = GameObject.FindGameObjectsWithTag("Adventurer");
        List<Adventurer> aliveAdventurers = new List<Adventurer>();
        foreach (GameObject AObj in adventurers) {

            Adventurer A = AObj.GetComponent<Adventurer>();
            if (A.currentStats.characterState != CharacterState.dead) {
                aliveAdventurers.Add(A);
            }
        }
        return aliveAdventurers;
    }

    private void FinalWave() {
        //end of all waves
        GameManager.Instance.CallLoadSceneNow("Victory", true);
    }

    /// <summary>
    /// Every adventurer, dead or alive, is told to move, but only the living ones are watched for
    /// arrival.
    /// </summary>
    private void moveAdventurers() {

        GameObject[] adventurers = GameObject.FindGameObjectsWithTag("Adventurer");
        adventurers = Utilities.shuffle(adventurers);
        foreach (GameObject advO in adventurers) {
            Adventurer adv = advO.GetComponent<Adventurer>();
            adv.setFacing(Movement.right);
            adv.selector.SetActive(false);
            adv.callMoveToPosition();


        }
        List<GameObject> livingAdventurers = new List<GameObject>();
        for(int i = 0;i<adventurers.Length;i++)
        {
            Adventurer A = adventurers[i].GetComponent<Adventurer>();
            if (A.currentStats.characterState != CharacterState.dead)
            {
                livingAdventurers.Add(A.gameObject);
            }
        }
        StartCoroutine(waitingForArrival(livingAdventurers));
    }

    /// <summary>
    /// Turns off selectors and waits for the living adventurers to settle without issuing any move.
    /// </summary>
    private void moveAdventurersNoRunning() {
        Debug.Log("Put something in to make sure adventurer is home");
        GameObject[] adventurers = GameObject.FindGameObjectsWithTag("Adventurer");
        TurnOffAllSelectors(adventurers);
        adventurers = Utilities.shuffle(adventurers);
        List<GameObject> livingAdventurers = new List<GameObject>();
        for (int i = 0; i < adventurers.Length; i++)
        {
            Adventurer A = adventurers[i].GetComponent<Adventurer>();
            if (A.currentStats.characterState != CharacterState.dead)
            {
                livingAdventurers.Add(A.gameObject);
            }
        }
        StartCoroutine(waitingForArrival(livingAdventurers));
    }

    /// <summary>
    /// Switches off the selectors in randomizedAdventurers, the array from the latest
    /// startPlayerTurn, so a player turn must have started before this is called.
    /// </summary>
    public void TurnOffAllSelectors(GameObject[] adventurers) {
        //whenever an adventurer ignores an input we need to make sure to turn off the selector
        //so the entire battle isn't one adventurers turn forever

        //hack to turn off selectors caused by skill usage. this would be a better approach
        //if adventurers were stored in a list, but they are found when needed.
        foreach (GameObject adventurer in randomizedAdventurers) {
            Adventurer _advnt = adventurer.GetComponent<Adventurer>();
            _advnt.selector.SetActive(false);
        }
    }

    /// <summary>
    /// Checks once a second and restarts itself until each listed adventurer plays idle or idle2,
    /// then calls arrivedAtPosition once. idle0 counts as not arrived and only logs a warning. An
    /// empty list counts as arrived at once.
    /// </summary>
    private IEnumerator waitingForArrival(List<GameObject> adventurers) {
        bool allIdling = true;
        foreach (GameObject advO in adventurers) {
            AdventurerController advC = advO.GetComponent<AdventurerController>();
            if (advC.currentAnimation == Animation.idle0) {
                Debug.Log("***************WARNING THE WAVE STOP COULD BE CAUSED BY IDLE0!!!!");
            }
            if ((advC.currentAnimation != Animation.idle)
               && (advC.currentAnimation != Animation.idle2)) {
                allIdling = false;
            }
        }
        if (allIdling) {
            arrivedAtPosition();
        }
        yield return new WaitForSeconds(1);
        if (!allIdling) {
            StartCoroutine(waitingForArrival(adventurers));
        }

    }

    /// <summary>
    /// Stops camera scrolling and following, then advances to and starts the next wave.
    /// </summary>
    public void arrivedAtPosition() {
        CameraManager.Instance.scrollingCameraSlowdown();
        CameraManager.Instance.followTarget(null, false);
        incWave(1);
    }

    /// <summary>
    /// Adds _inc to the wave number and starts that wave at once; a value above 1 skips waves.
    /// </summary>
    public void incWave(int _inc) {
        Debug.Log("Inc Wave");
        currentWaveNumber += _inc;
        StartWave(currentWaveNumber);
    }

    /// <summary>
    /// Guarded so the defeat sequence runs once; inputLocked is set at the same time so enemy
    /// passes stop attacking.
    /// </summary>
    public void callPartyDefeated() {
        if (!partyDefeated) {
            partyDefeated = true;
            inputLocked = true;
            StartCoroutine(processPartyDefeated());
        }
    }

    /// <summary>
    /// Loads the Defeat scene after a 3-second pause.
    /// </summary>
    private IEnumerator processPartyDefeated() {
        yield return new WaitForSeconds(3f);
        GameManager.Instance.CallLoadSceneNow("Defeat", true);
    }

    /// <summary>
    /// Uses the same idle rule as waitingForArrival, but returns false at the first adventurer not
    /// in idle or idle2.
    /// </summary>
    public bool areAllAdventurersIdling() {
        //Check if adventurers are idling to end the battle
        //this way the last adventurer attack has time to complete.
        bool allIdling = true;
        GameObject[] adventurers = GameObject.FindGameObjectsWithTag("Adventurer");
        foreach (GameObject advO in adventurers) {
            AdventurerController advC = advO.GetComponent<AdventurerController>();
            if (advC.currentAnimation == Animation.idle0) {
                Debug.Log("***************WARNING THIS WAVE STOP COULD BE CAUSED BY IDLE 0");
            }
            if ((advC.currentAnimation != Animation.idle)
               && (advC.currentAnimation != Animation.idle2)) {
                return false;
            }
        }

        return true;
    }

    /// <summary>
    /// Checks apply in order and later ones win. Enemies on one side turn everyone toward that
    /// side. With enemies on both sides, positions zero and two face left and one and three face
    /// right, and any other position keeps the right facing.
    /// </summary>
    public void setAllAdventurersFacing(bool isLeft, bool isRight, bool isBoth) {
        GameObject[] adventurers = GameObject.FindGameObjectsWithTag("Adventurer");

        foreach (GameObject adventurer in adventurers) {

            Adventurer adv = adventurer.GetComponent<Adventurer>();


            if (isLeft) {
                adv.setFacing(Movement.left);
            }
            if (isRight) {
                adv.setFacing(Movement.right);
            }
            if (isBoth) {
                if (adv.adventurerPosition == AdventurerPosition.zero) {
                    adv.setFacing(Movement.left);
                }
                if (adv.adventurerPosition == AdventurerPosition.two) {
                    adv.setFacing(Movement.left);
                }
                if (adv.adventurerPosition == AdventurerPosition.one) {
                    adv.setFacing(Movement.right);
                }
                if (adv.adventurerPosition == AdventurerPosition.three) {
                    adv.setFacing(Movement.right);
                }
            }



        }
    }

    /// <summary>
    /// FindObjectsOfType returns only active Enemy components; each one is sorted by the grid's
    /// side test on its exact position.
    /// </summary>
    public List<Enemy> GetAllEnemiesBySide(bool _isLeft) {

        Enemy[] enemies = UnityEngine.Object.FindObjectsOfType<Enemy>();
        List<Enemy> retEnemies = new List<Enemy>();
        bool isEnemyLeftSide;
        foreach (Enemy e in enemies) {
            isEnemyLeftSide = BattleGrid.Instance.isLeftSide(e.battleGridPositionExact);
            if (_isLeft && isEnemyLeftSide) {
                //left side
                retEnemies.Add(e);
            } else if (!_isLeft && !isEnemyLeftSide) {
                retEnemies.Add(e);
            }

        }
        return retEnemies;
    }

    /// <summary>
    /// Overwrites both target fields of currentTarget.
    /// </summary>
    public void SetNewTarget(TargetType tt, GameObject targetObject) {
        currentTarget.targetType = tt;
        currentTarget.targetObject = targetObject;
    }
}
