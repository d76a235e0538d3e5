using UnityEngine;

/// <summary>
/// Plays a hero's animations and turns them into the hero's battle step: the hit event of an attack
/// deals the blow (Adventurer.processHit), that of a skill's animation the skill's effect
/// (SkillsManager); the end of an attack, a potion or a skill ends the step (callReturnHome).
/// A skill's animation is the Animation named after the skill (meteorite, quick_strike...).
/// </summary>
public class AdventurerController : AnimationController
{
    public Animation currentAnimation;
    public bool isHome = true;
    public int maxAttacks;

    private Adventurer adventurer;

    protected override void Start()
    {
        base.Start();
        adventurer = GetComponent<Adventurer>();
        maxAttacks = getMaxAttacks();
    }

    public override void setAnimation(Animation animation, bool looping)
    {
        base.setAnimation(animation, looping);
        currentAnimation = animation;
    }

    public override void animationOnHit(Animation animation)
    {
        Skill skill = adventurer.activeSkills.Find(s => s.name == animation.ToString());
        if (skill != null)
        {
            SkillsManager.Instance.SkillHit(skill, adventurer, adventurer.targettedEnemy);
        }
        else if (animation.ToString().StartsWith("attack"))
        {
            adventurer.processHit();
        }
    }

    public override void animationComplete(string animationName)
    {
        Skill skill = adventurer.activeSkills.Find(s => s.name == animationName);
        // Meteorite ends its own step after its finishedDelay (Adventurer.StartSkill).
        if (animationName.StartsWith("attack") || animationName == "potion" || skill != null && skill.name != "meteorite")
        {
            adventurer.callReturnHome();
        }
        else if (animationName == "hit" || skill != null)
        {
            setAnimation(Animation.idle, true);
        }
    }
}
