using UnityEngine;
using Spine.Unity;

/// <summary>
/// Base of the animated characters: plays animations on the SkeletonAnimation of the same object
/// and hands its animation state's callbacks on: Start to setAnimationOccurred, a hit event to
/// animationOnHit and Complete (at the end of each loop) to animationComplete.
/// </summary>
public class AnimationController : MonoBehaviour
{
    protected virtual void Start()
    {
        Spine.AnimationState state = GetComponent<SkeletonAnimation>().state;
        state.Start += entry => setAnimationOccurred(toAnimation(entry.Animation.Name));
        // Skeleton data convention: a hit frame is an event named "hit" or ending in "_hit" (any
        // case, e.g. "attack1_HIT"), placed where the blow lands.
        state.Event += (entry, e) =>
        {
            string eventName = e.Data.Name.ToLower();
            if (eventName == "hit" || eventName.EndsWith("_hit"))
            {
                animationOnHit(toAnimation(entry.Animation.Name));
            }
        };
        state.Complete += entry => animationComplete(entry.Animation.Name);
    }

    public virtual void setAnimation(Animation animation, bool looping)
    {
        GetComponent<SkeletonAnimation>().state.SetAnimation(0, animation.ToString(), looping);
    }

    public virtual void animationComplete(string animationName)
    {
    }

    public virtual void animationOnHit(Animation animation)
    {
    }

    public virtual void setAnimationOccurred(Animation animation)
    {
    }

    public bool hasThisAnimation(string animationName)
    {
        return GetComponent<SkeletonAnimation>().skeleton.Data.FindAnimation(animationName) != null;
    }

    /// <summary>
    /// Counts attack1, attack2, ... up to the first one the skeleton lacks.
    /// </summary>
    public int getMaxAttacks()
    {
        int attacks = 0;
        while (hasThisAnimation("attack" + (attacks + 1)))
        {
            attacks++;
        }
        return attacks;
    }

    protected Animation toAnimation(string animationName)
    {
        return (Animation)System.Enum.Parse(typeof(Animation), animationName);
    }
}
