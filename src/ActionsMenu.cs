/*
 * Shows a battle action popup whose attack and skill buttons are box colliders, clicked through a
 * raycast from the main camera each frame. Attack either shows the FrontEnemyVanquished canvas or
 * hands the active adventurer to its attack sequence. Skill opens the skill canvas beside the
 * menu. Either press starts a 1.5 second cooldown, fades the menu and destroys it 0.5 seconds
 * later.
 */
using UnityEngine;
using System.Collections;

public class ActionsMenu : MonoBehaviour
{

    public BoxCollider attackBC;
    public BoxCollider skillBC;

    public Enemy associatedEnemy;
    public Animator anim;

    /// <summary>
    /// Each flag is false for 1.5 seconds after a press, so repeat clicks in that time do nothing;
    /// the menu is destroyed at 0.5 seconds, so in practice this blocks clicks during the fade.
    /// </summary>
    bool isAttackCooled = true;
    bool isSkillCooled = true;

    public void attackButton()
    {
        if (isAttackCooled == false)
        {
            return;
        }
        // The cooldown starts before the branch, so both the blocked case and the real attack
        // ignore a second click.
        StartCoroutine(AttackButtonCooldown());
        Adventurer adventurer = BattleManager.Instance.getActiveAdventurer();

        // Only melee adventurers are stopped when BattleGrid reports the enemy's exact position as
        // blocking; ranged adventurers always go on to attack.
        if (BattleGrid.Instance.isEnemyBlocking(associatedEnemy.battleGridPositionExact) && adventurer.baseStats.isRanged == false)
        {
            UIManager.Instance.instantiateCanvas(CanvasType.FrontEnemyVanquished);

            anim.CrossFade("ActionsFade", 1f);
            StartCoroutine(delayedDestroy(0.5f));
        }
        else
        {
            // The turn state is set to WAITING before the sequence starts, so the battle waits
            // while the adventurer moves to the attack collider's position.
            BattleManager.Instance.turnState = TurnState.WAITING;
            adventurer.startAttackSequence(attackBC.transform.position, associatedEnemy);


            anim.CrossFade("ActionsFade", 1f);
            StartCoroutine(delayedDestroy(0.5f));
        }
    }

    IEnumerator AttackButtonCooldown()
    {
        isAttackCooled = false;

        yield return new WaitForSeconds(1.5f);

        isAttackCooled = true;
    }

    public void skillButton()
    {
        if (isSkillCooled == false)
        {
            return;
        }

        StartCoroutine(SkillButtonCooled());
        GameObject skillCanvas = (GameObject)Instantiate(Resources.Load("BattleSkillsCanvas"));
        BattleSkillCanvas sCanvas = skillCanvas.GetComponent<BattleSkillCanvas>();
        sCanvas.SetButtons(BattleManager.Instance.getActiveAdventurer());

        // The skill canvas x is kept between camera x minus 1 and plus 10; with the camera at 20,
        // a menu at 35 puts it at 30 and a menu at 15 puts it at 19.
        float posClampedX = Mathf.Clamp(transform.position.x,
            CameraManager.Instance.currentCamera.transform.position.x - 1f,
            CameraManager.Instance.currentCamera.transform.position.x + 10f);

        skillCanvas.transform.position = new Vector3(posClampedX, transform.position.y, transform.position.z);
        anim.CrossFade("ActionsFade", 1f);
        StartCoroutine(delayedDestroy(0.5f));
    }

    IEnumerator SkillButtonCooled()
    {
        isSkillCooled = false;

        yield return new WaitForSeconds(1.5f);

        isSkillCooled = true;
    }

    void Update()
    {
        raycasts();
    }

    void raycasts()
    {
        Ray ray;
        ray = Camera.main.ScreenPointToRay(Input.mousePosition);

        RaycastHit hit;
        // Only the first collider the ray hits counts, so anything in front of a button takes the
        // click; a press registers only on the frame the left button goes down.
        if (Physics.Raycast(ray, out hit))
        {
            if (Input.GetMouseButtonDown(0))
            {
                if (hit.collider == attackBC)
                {   
                    attackButton();
                }

                if (hit.collider == skillBC)
                {
                    skillButton();
                }
            }
        }
    }

    /// <summary>
    /// Destroying the object also stops the cooldown coroutines still running on it.
    /// </summary>
    IEnumerator delayedDestroy(float delay)
    {
        yield return new WaitForSeconds(delay);
        Destroy(this.gameObject);
    }
}
