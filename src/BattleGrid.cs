/*
 * Tracks which enemy slots on the two sides of a battle grid are free and hands out world
 * positions for slots of three sizes. Occupancy lives in six int arrays, one per side and size,
 * where 0 is free and 1 is taken. getAndMarkNextPosition picks a free index, also marks the
 * overlapping slots of other sizes, records the exact slot through setLastBattleGridPositionExact
 * and returns the position of the matching GameObject from a parallel list. isEnemyBlocking and
 * isLeftSide read that layout, adventurer occupancy is copied from GameManager in Start, and
 * clearGrid resets every enemy slot to free.
 */
using System.Collections.Generic;
using UnityEngine;

#pragma warning disable 0618

public class BattleGrid : MonoBehaviour
{
    /// <summary>
    /// Cache for the Instance property, filled on first access by a scene search.
    /// </summary>
    private static BattleGrid _instance;
    public GameObject centerPosition;

    /// <summary>
    /// Written only through setLastBattleGridPositionExact, so after a failed
    /// getAndMarkNextPosition it still holds the slot from the previous successful placement.
    /// </summary>
    public BattleGridPositionExact lastBattleGridPositionExact;

    public List<GameObject> homePositions  = new List<GameObject>();

    /// <summary>
    /// Each list is indexed in parallel with the occupancy array of the same side and size, so
    /// leftSmallPositions[i] is the slot tracked by leftSmall[i]. The lists need at least 8, 4 and
    /// 2 entries for small, medium and big, or indexing them in getAndMarkNextPosition throws.
    /// </summary>
    public List<GameObject> leftSmallPositions = new List<GameObject>();
    public List<GameObject> leftMediumPositions = new List<GameObject>();
    public List<GameObject> leftBigPositions = new List<GameObject>();
    public List<GameObject> rightSmallPositions = new List<GameObject>();
    public List<GameObject> rightMediumPositions = new List<GameObject>();
    public List<GameObject> rightBigPositions = new List<GameObject>();

	/// <summary>
	/// Occupancy flags, 0 for free and 1 for taken. Each side has 2 big, 4 medium and 8 small
	/// slots, and the marking in getAndMarkNextPosition treats medium slot k as covering a pair of
	/// small slots and a big slot as covering a block of them.
	/// </summary>
	public int[] leftBig = new int[]{0,0};
	public int[] leftMedium = new int[]{0,0,0,0};
	public int[] leftSmall = new int[]{0,0,0,0,0,0,0,0};
    public int[] rightBig = new int[]{0,0};
	public int[] rightMedium = new int[]{0,0,0,0};
	public int[] rightSmall = new int[]{0,0,0,0,0,0,0,0};

    /// <summary>
    /// Two adventurer slots per side, copied from GameManager in Start and later changed through
    /// changeAdventurerGrid.
    /// </summary>
    public int[] leftAdventurers = new int[2];
    public int[] rightAdventurers = new int[2];

    /// <summary>
    /// Lazily finds the BattleGrid in the scene. If none exists the result is null and the search
    /// runs again on every access.
    /// </summary>
    public static BattleGrid Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = GameObject.FindObjectOfType<BattleGrid>();
            }
            return _instance;
        }
    }

    void Start()
    {
        // GameManager.Instance must already be usable when this Start runs, since its slot array
        // is read straight away.
        setAdventurerOccupieds();
    }

    /// <summary>
    /// Even GameManager slots go to the left side and odd ones to the right: slots 0 and 2 become
    /// leftAdventurers[0] and [1], slots 1 and 3 become rightAdventurers[0] and [1].
    /// adventurerSlotOccupied needs at least four entries.
    /// </summary>
    void setAdventurerOccupieds()
    {
        leftAdventurers[0] = GameManager.Instance.adventurerSlotOccupied[0];
        leftAdventurers[1] = GameManager.Instance.adventurerSlotOccupied[2];
        rightAdventurers[0] = GameManager.Instance.adventurerSlotOccupied[1];
        rightAdventurers[1] = GameManager.Instance.adventurerSlotOccupied[3];
    }

    /// <summary>
    /// Reports whether any slot of the requested side and size is still 0, without marking
    /// anything. It returns true as soon as one free entry is found, and false for a full array or
    /// for any enum value not listed in the switch.
    /// </summary>
    public bool isPositionAvailable(BattleGridPositions _position)
    {
        switch(_position)
        {
            case BattleGridPositions.LEFTBIG:
                int indexOfBigLeft = System.Array.FindIndex(leftBig, item => item == 0);
                if(indexOfBigLeft != -1) { return true; }
                break;
            case BattleGridPositions.RIGHTBIG:
                int indexOfBigRight = System.Array.FindIndex(rightBig, item => item == 0);
                if(indexOfBigRight != -1) { return true; }
                break;
            case BattleGridPositions.LEFTMEDIUM:
                int indexOfMediumLeft = System.Array.FindIndex(leftMedium, item => item == 0);
                if(indexOfMediumLeft != -1) { return true; }            
                break;
            case BattleGridPositions.RIGHTMEDIUM:
                int indexOfMediumRight = System.Array.FindIndex(rightMedium, item => item == 0);
                if(indexOfMediumRight != -1) { return true; }
                break;
            case BattleGridPositions.LEFTSMALL:
                int indexOfSmallLeft = System.Array.FindIndex(leftSmall, item => item == 0);
                if(indexOfSmallLeft != -1) { return true; }
                break;
            case BattleGridPositions.RIGHTSMALL:
                int indexOfSmallRight = System.Array.FindIndex(rightSmall, item => item == 0);
                if(indexOfSmallRight != -1) { return true; }
                break;
        }        
        return false;
    }

    /// <summary>
    /// Chooses a free slot of the requested side and size, marks it and any overlapping slots as
    /// taken, records it in lastBattleGridPositionExact and returns that slot's world position.
    /// When nothing is found the zero vector is returned, which a caller cannot tell apart from a
    /// real slot placed at the origin, so isPositionAvailable can be called first to decide.
    /// </summary>
    public Vector3 getAndMarkNextPosition(BattleGridPositions _position)
    {
        switch(_position)
        {           
            case BattleGridPositions.LEFTBIG:
                // The index comes from Utilities.getRandomElement over the entries equal to 0;
                // this code treats -1 as no free slot and then falls through to the zero vector.
                int indexLeftBig = Utilities.getRandomElement(leftBig, 0);
                if(indexLeftBig != -1)
                {
                    leftBig[indexLeftBig] = 1;
                    // Taking big slot 0 also fills the other big slot, medium 0 and 1, and small 0
                    // to 3. Medium 2 and 3 and small 4 to 7 are left as they were.
                    if(indexLeftBig == 0)
                    {
                        leftBig[1] = 1;
                        leftMedium[0] = 1;
                        leftMedium[1] = 1;
                        leftSmall[0] = 1;
                        leftSmall[1] = 1;
                        leftSmall[2] = 1;
                        leftSmall[3] = 1;
                    }
                    // Taking big slot 1 fills every big, medium and small slot on the left side,
                    // so no further left placement of any size can succeed until clearGrid runs.
                    if(indexLeftBig == 1)
                    {
                        leftBig[0] = 1;
                        leftMedium[0] = 1;
                        leftMedium[1] = 1;
                        leftSmall[0] = 1;
                        leftSmall[1] = 1;
                        leftSmall[2] = 1;
                        leftSmall[3] = 1;
                        leftMedium[2] = 1;
                        leftMedium[3] = 1;
                        leftSmall[4] = 1;
                        leftSmall[5] = 1;
                        leftSmall[6] = 1;
                        leftSmall[7] = 1;
                    }
                    setLastBattleGridPositionExact(BattleGridPositions.LEFTBIG, indexLeftBig);
                    return leftBigPositions[indexLeftBig].transform.position;
                }
                break;
            case BattleGridPositions.RIGHTBIG:
                int indexRightBig = Utilities.getRandomElement(rightBig, 0);
                if(indexRightBig != -1)
                {
                    rightBig[indexRightBig] = 1;
                    // Same marking as on the left: big 0 blocks the other big slot plus medium 0
                    // and 1 and small 0 to 3, while big 1 fills the whole right side.
                    if(indexRightBig == 0)
                    {
                        rightBig[1] = 1;
                        rightMedium[0] = 1;
                        rightMedium[1] = 1;
                        rightSmall[0] = 1;
                        rightSmall[1] = 1;
                        rightSmall[2] = 1;
                        rightSmall[3] = 1;
                    }
                    if(indexRightBig == 1)
                    {
                        rightBig[0] = 1;
                        rightMedium[0] = 1;
                        rightMedium[1] = 1;
                        rightSmall[0] = 1;
                        rightSmall[1] = 1;
                        rightSmall[2] = 1;
                        rightSmall[3] = 1;
                        rightMedium[2] = 1;
                        rightMedium[3] = 1;
                        rightSmall[4] = 1;
                        rightSmall[5] = 1;
                        rightSmall[6] = 1;
                        rightSmall[7] = 1;
                    }
                    setLastBattleGridPositionExact(BattleGridPositions.RIGHTBIG, indexRightBig);
                    return rightBigPositions[indexRightBig].transform.position;
                }
                break;
            case BattleGridPositions.LEFTMEDIUM:
                // Each medium slot also blocks two small slots. Medium 0 takes small 0 and 2,
                // medium 1 takes 1 and 3, medium 2 takes 4 and 6, and medium 3 takes 5 and 7. For
                // example, an index of 2 sets leftMedium[2], leftSmall[4] and leftSmall[6] to 1.
                int indexLeftMedium = Utilities.getRandomElement(leftMedium, 0);
                if(indexLeftMedium != -1)
                {
                    leftMedium[indexLeftMedium] = 1;
                    if(indexLeftMedium == 0)
                    {
                        leftSmall[0] = 1;
                        leftSmall[2] = 1;
                    }
                    if(indexLeftMedium == 1)
                    {
                        leftSmall[1] = 1;
                        leftSmall[3] = 1;
                    }
                    if(indexLeftMedium == 2)
                    {
                        leftSmall[4] = 1;
                        leftSmall[6] = 1;
                    }
                    if(indexLeftMedium == 3)
                    {
                        leftSmall[5] = 1;
                        leftSmall[7] = 1;
                    }
                    setLastBattleGridPositionExact(BattleGridPositions.LEFTMEDIUM, indexLeftMedium);
                    return leftMediumPositions[indexLeftMedium].transform.position;
                }
                break;
            case BattleGridPositions.RIGHTMEDIUM:
                // Mirrors the left medium mapping on the right arrays, pair for pair.
                int indexRightMedium = Utilities.getRandomElement(rightMedium, 0);
                if(indexRightMedium != -1)
                {
                    rightMedium[indexRightMedium] = 1;
                    if(indexRightMedium == 0)
                    {
                        rightSmall[0] = 1;
                        rightSmall[2] = 1;
                    }
                    if(indexRightMedium == 1)
                    {
                        rightSmall[1] = 1;
                        rightSmall[3] = 1;
                    }
                    if(indexRightMedium == 2)
                    {
                        rightSmall[4] = 1;
                        rightSmall[6] = 1;
                    }
                    if(indexRightMedium == 3)
                    {
                        rightSmall[5] = 1;
                        rightSmall[7] = 1;
                    }
                    setLastBattleGridPositionExact(BattleGridPositions.RIGHTMEDIUM, indexRightMedium);
                    return rightMediumPositions[indexRightMedium].transform.position;
                }
                break;
            // A small placement marks only its own entry and leaves the medium and big arrays
            // unchanged, so those can still report free slots over it.
            case BattleGridPositions.LEFTSMALL:
                int indexLeftSmall = Utilities.getRandomElement(leftSmall, 0);
                if(indexLeftSmall != -1)
                {
                    leftSmall[indexLeftSmall] = 1;
                    setLastBattleGridPositionExact(BattleGridPositions.LEFTSMALL, indexLeftSmall);
                    return leftSmallPositions[indexLeftSmall].transform.position;
                }
                break;
            case BattleGridPositions.RIGHTSMALL:
                int indexRightSmall = Utilities.getRandomElement(rightSmall, 0);
                if(indexRightSmall != -1)
                {
                    rightSmall[indexRightSmall] = 1;
                    setLastBattleGridPositionExact(BattleGridPositions.RIGHTSMALL, indexRightSmall);
                    return rightSmallPositions[indexRightSmall].transform.position;
                }
                break;                                          
        }
        //came through with nothing because no spots were available
        return new Vector3(0f, 0f, 0f);
    }

    /// <summary>
    /// Translates a side and size plus an array index into the single exact-slot enum value. An
    /// index outside the range checked for that size, such as 2 for a big slot, matches no branch
    /// and leaves lastBattleGridPositionExact unchanged.
    /// </summary>
    public void setLastBattleGridPositionExact(BattleGridPositions _battleGridPositions, int _indexOf)
    {
        switch (_battleGridPositions)
        {
            case BattleGridPositions.LEFTBIG:
                if(_indexOf == 0) {lastBattleGridPositionExact = BattleGridPositionExact.LB0; }
                if(_indexOf == 1) {lastBattleGridPositionExact = BattleGridPositionExact.LB1; }                
                break;
            case BattleGridPositions.LEFTMEDIUM:
                if(_indexOf == 0) {lastBattleGridPositionExact = BattleGridPositionExact.LM0; }
                if(_indexOf == 1) {lastBattleGridPositionExact = BattleGridPositionExact.LM1; }
                if(_indexOf == 2) {lastBattleGridPositionExact = BattleGridPositionExact.LM2; }
                if(_indexOf == 3) {lastBattleGridPositionExact = BattleGridPositionExact.LM3; }                
                break;
            case BattleGridPositions.LEFTSMALL:
                if(_indexOf == 0) {lastBattleGridPositionExact = BattleGridPositionExact.LS0; }
                if(_indexOf == 1) {lastBattleGridPositionExact = BattleGridPositionExact.LS1; }
                if(_indexOf == 2) {lastBattleGridPositionExact = BattleGridPositionExact.LS2; }
                if(_indexOf == 3) {lastBattleGridPositionExact = BattleGridPositionExact.LS3; }
                if(_indexOf == 4) {lastBattleGridPositionExact = BattleGridPositionExact.LS4; }
                if(_indexOf == 5) {lastBattleGridPositionExact = BattleGridPositionExact.LS5; }
                if(_indexOf == 6) {lastBattleGridPositionExact = BattleGridPositionExact.LS6; }
                if(_indexOf == 7) {lastBattleGridPositionExact = BattleGridPositionExact.LS7; }
                break;
            case BattleGridPositions.RIGHTBIG:
                if(_indexOf == 0) {lastBattleGridPositionExact = BattleGridPositionExact.RB0; }
                if(_indexOf == 1) {lastBattleGridPositionExact = BattleGridPositionExact.RB1; }                
                break;
            case BattleGridPositions.RIGHTMEDIUM:
                if(_indexOf == 0) {lastBattleGridPositionExact = BattleGridPositionExact.RM0; }
                if(_indexOf == 1) {lastBattleGridPositionExact = BattleGridPositionExact.RM1; }
                if(_indexOf == 2) {lastBattleGridPositionExact = BattleGridPositionExact.RM2; }
                if(_indexOf == 3) {lastBattleGridPositionExact = BattleGridPositionExact.RM3; }                
                break;
            case BattleGridPositions.RIGHTSMALL:
                if(_indexOf == 0) {lastBattleGridPositionExact = BattleGridPositionExact.RS0; }
                if(_indexOf == 1) {lastBattleGridPositionExact = BattleGridPositionExact.RS1; }
                if(_indexOf == 2) {lastBattleGridPositionExact = BattleGridPositionExact.RS2; }
                if(_indexOf == 3) {lastBattleGridPositionExact = BattleGridPositionExact.RS3; }
                if(_indexOf == 4) {lastBattleGridPositionExact = BattleGridPositionExact.RS4; }
                if(_indexOf == 5) {lastBattleGridPositionExact = BattleGridPositionExact.RS5; }
                if(_indexOf == 6) {lastBattleGridPositionExact = BattleGridPositionExact.RS6; }
                if(_indexOf == 7) {lastBattleGridPositionExact = BattleGridPositionExact.RS7; }
                break;
        }
    }

    /// <summary>
    /// True when the given slot has an occupied slot directly in front of it. On the left, even
    /// medium and small slots are blocked by the next odd index, e.g. LS4 is blocked when
    /// leftSmall[5] is 1. Big slots and the front slots themselves never count as blocked.
    /// </summary>
    public bool isEnemyBlocking(BattleGridPositionExact battleGridPositionExact)
    {
        bool blocking = false;
        if(battleGridPositionExact == BattleGridPositionExact.LM0 	& leftMedium[1] == 1)  { blocking = true; } //LM1 is man in front of LM0
        if(battleGridPositionExact == BattleGridPositionExact.LM2 	& leftMedium[3] == 1) 	{ blocking = true; }
        // The right side is mirrored: odd slots are blocked by the preceding even index, e.g. RM1
        // is blocked when rightMedium[0] is 1.
        if(battleGridPositionExact == BattleGridPositionExact.RM1 	& rightMedium[0]== 1) 	{ blocking = true; }
        if(battleGridPositionExact == BattleGridPositionExact.RM3 	& rightMedium[2]== 1) 	{ blocking = true; }
        if(battleGridPositionExact == BattleGridPositionExact.LS0 	& leftSmall[1] == 1)	{ blocking = true; }
        if(battleGridPositionExact == BattleGridPositionExact.LS2 	& leftSmall[3] == 1) 	{ blocking = true; }
        if(battleGridPositionExact == BattleGridPositionExact.LS4 	& leftSmall[5] == 1)	{ blocking = true; }
        if(battleGridPositionExact == BattleGridPositionExact.LS6 	& leftSmall[7] == 1)	{ blocking = true; }
        if(battleGridPositionExact == BattleGridPositionExact.RS1 	& rightSmall[0]== 1) 	{ blocking = true; }
        if(battleGridPositionExact == BattleGridPositionExact.RS3 	& rightSmall[2]== 1) 	{ blocking = true; }
        if(battleGridPositionExact == BattleGridPositionExact.RS5 	& rightSmall[4]== 1) 	{ blocking = true; }
        if(battleGridPositionExact == BattleGridPositionExact.RS7 	& rightSmall[6]== 1) 	{ blocking = true; }
        // Logs the result to the console on every call.
        print("IS this a front row enemy??? " + blocking);
        return blocking;
    }

    /// <summary>
    /// Writes the given value into the matching adventurer slot; any enum value other than L0, L1,
    /// R0 or R1 changes nothing.
    /// </summary>
    public void changeAdventurerGrid(BattleGridAdventurerPosition position, int value)
    {
        switch(position)
        {
            case BattleGridAdventurerPosition.L0:
                leftAdventurers[0] = value;
                break;
            case BattleGridAdventurerPosition.L1:
                leftAdventurers[1] = value;
                break;
            case BattleGridAdventurerPosition.R0:
                rightAdventurers[0] = value;
                break;
            case BattleGridAdventurerPosition.R1:
                rightAdventurers[1] = value;
                break;
        }
    }

    /// <summary>
    /// True only for the LB, LM and LS exact slots. Every other value, including all right-side
    /// slots, returns false.
    /// </summary>
    public bool isLeftSide(BattleGridPositionExact position)
    {
        bool isLeftSide = false;
        switch(position)
        {
            case BattleGridPositionExact.LB0:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LB1:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LM0:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LM1:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LM2:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LM3:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LS0:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LS1:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LS2:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LS3:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LS4:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LS5:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LS6:
                isLeftSide = true;
                break;
            case BattleGridPositionExact.LS7:
                isLeftSide=true;
                break;
        }
        return isLeftSide;
    }

    /// <summary>
    /// Moves only the x coordinate of the grid, placing it a fixed 8.5 units to the right of the
    /// given point and keeping its own y and z. For example, a vector with x = 2 puts the grid at x
    /// = 10.5.
    /// </summary>
    public void moveGrid(Vector3 _vector)
    {
        float xPosition = _vector.x;
        //8.5f comes from the location of the grid compared to the adventurer positions
        //this means if you want to move the adventurer grid, you need to change this number
        float width = 8.5f;
        transform.position = new Vector3(xPosition + width, 
            transform.position.y, 
            transform.position.z);
    }

    //used for clearing every position on the grid
    public void clearGrid()
    {
        // Only the six enemy occupancy arrays are zeroed. The adventurer arrays and
        // lastBattleGridPositionExact keep their values.
        System.Array.Clear(leftBig, 0, leftBig.Length);
        System.Array.Clear(rightBig, 0, rightBig.Length);
        System.Array.Clear(leftMedium, 0, leftMedium.Length);
        System.Array.Clear(rightMedium, 0, rightMedium.Length);
        System.Array.Clear(leftSmall, 0, leftSmall.Length);
        System.Array.Clear(rightSmall, 0, rightSmall.Length);
    }
}
