/*
 * Shows a battle skill menu for an adventurer, lets the player use a skill on the battle manager's
 * current target, then removes the canvas. SetButtons sets up only the first button from the
 * adventurer's first active skill, checking SP and cooldown, and hides the other four.
 * skillPressed starts the skill sequence, fades the canvas out and destroys it shortly after. Any
 * left click also schedules the canvas's removal.
 */
using UnityEngine;
using UnityEngine.UI;

public class BattleSkillCanvas : MonoBehaviour
{
    public BattleSkillButton battleSkillButton0;
    public BattleSkillButton battleSkillButton1;
    public BattleSkillButton battleSkillButton2;
    public BattleSkillButton battleSkillButton3;
    public BattleSkillButton battleSkillButton4;

    /// <summary>
    /// Cached in Start. skillPressed uses it for the fade, so Start must have run first.
    /// </summary>
    private Animator anim;

    public Color normal;
    public Color disabled;
    public Text notEnoughSP;
    public Text notEnoughSP1;
    public Text notEnoughSP2;
    public Text notEnoughSP3;
    public Text notEnoughSP4;

    // Use this for initialization
    void Start()
    {
        anim = GetComponent<Animator>();
    }

    // Update is called once per frame
    void Update()
    {
        if (Input.GetMouseButtonDown(0)) {
            // A left click anywhere schedules the canvas's removal one second later, and a click
            // on a skill button counts too.
            Invoke("Destroy", 1f);
        }
    }

    public void SetButtons(Adventurer _adventurer)
    {
        bool isAvailable = true;

        // Validate cost
        if (_adventurer.currentStats.mp >= _adventurer.activeSkills[0].cost) {
            // Proper SP
        } else {
            notEnoughSP.text = "Not Enough SP";
            isAvailable = false;
        }
        // Validate Cooldown
        foreach (SkillCooldown s in BattleManager.Instance.skillCooldowns) {
            if (s.skillName == _adventurer.activeSkills [0].name) {
                // Turns left until the skill is ready: next available turn 7 at turn 5 gives
                // "Cooling: 2". Zero or less leaves the button available. When SP is also short,
                // this text replaces the SP message.
                int number = s.nextAvailableTurn - BattleManager.Instance.turnCount;
                if (number > 0) {
                    isAvailable = false;
                    notEnoughSP.text = "Cooling: " + number;
                }
            }
        }

        if (isAvailable) {
            Button b = battleSkillButton0.GetComponent<Button> ();
            b.interactable = true;
            battleSkillButton0.SetIcon (_adventurer.activeSkills [0], normal);
            notEnoughSP.enabled = false;
        } else {
            Button b = battleSkillButton0.GetComponent<Button> ();
            b.interactable = false;
            battleSkillButton0.SetIcon (_adventurer.activeSkills [0], disabled);
            notEnoughSP.enabled = true;
        }
        battleSkillButton1.gameObject.SetActive(false);
        battleSkillButton2.gameObject.SetActive(false);
        battleSkillButton3.gameObject.SetActive(false);
        battleSkillButton4.gameObject.SetActive(false);
    }

    public void skillPressed(int _skillNumber) {
        Adventurer adventurerRef = BattleManager.Instance.getActiveAdventurer();
        // Only melee skills are checked for a blocking enemy. On a block the canvas stays open and
        // no skill starts.
        if (!adventurerRef.activeSkills [_skillNumber].isRanged) {
            Target t = BattleManager.Instance.currentTarget;
            Enemy e = t.targetObject.GetComponent<Enemy>();
            if (BattleGrid.Instance.isEnemyBlocking (e.battleGridPositionExact)) {
                UIManager.Instance.instantiateCanvas (CanvasType.FrontEnemyVanquished);
                return;
            }
        }
        adventurerRef.StartSkillSequence(_skillNumber, BattleManager.Instance.currentTarget, adventurerRef.activeSkills[_skillNumber].isRanged);
        anim.CrossFade("BattleSkillsFade", 0f);
        Invoke("Destroy", 1.5f);
    }

    private void Destroy () {
        // The one-argument call resolves to Object.Destroy, not to this parameterless method,
        // which Invoke finds by name.
        Destroy (this.gameObject);
    }
}
