/*
 * Moves an NPC between waypoints or after a target, and drives its run, idle and special idle
 * animations. Start can flatten waypoints onto the NPC's own height and depth, then picks a first
 * waypoint. FixedUpdate steps toward target until it is close enough, switches to idle, and
 * schedules a new target after 2 or 3 seconds. setAnimation is overridden to record
 * currentAnimation, which the idle coroutines read to decide whether idle0 may play.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class NPCController : AnimationController
{
    public bool horizontalOnly = false;
    public Animation currentAnimation;

    private bool targetReached = false;
    public float waitTime = 0f;
    private float interpVelocity = 0f;

    public bool followOnly = false;
    public float followDistance;
    public float currentDistance;
    public GameObject target;
    public Vector3 offset;
    private Vector3 targetPos;
    public float specialIdleMaxTimeInterval = 30f; //30 seconds seems good..
    public float specialIdleMaxPlayTime = 10f; //10 seconds seems good..
    public int facing = Movement.right;
    public List<GameObject> waypoints = new List<GameObject>();

    public float speed = .1f;
    public bool allowMovement = true;
    // Use this for initialization
    void Start()
    {
        //Force horizontal freemove for any NPCs in Ranalong
            if (GameManager.Instance.currentTownMap == TownMap.Ranalong)
            {
                horizontalOnly = true;
            }

            if (horizontalOnly)
            {
                if (!followOnly)
                {
                    foreach (var item in waypoints)
                    {
                        // Placing every waypoint at the NPC's y plus 0.5 and at its z keeps the
                        // walk on one horizontal line.
                        item.transform.position = new Vector3(item.transform.position.x, gameObject.transform.position.y + 0.5f, gameObject.transform.position.z);
                    }
                }


            }

        // Turns off 2D collisions between objects on this NPC's layer, so NPCs that share the
        // layer pass through one another.
        Physics2D.IgnoreLayerCollision(gameObject.layer, gameObject.layer, true);


        base.Start();
        if (allowMovement)
        {
            if (followOnly)
            {
                targetReached = false;
            }
            else
            {
                // setTarget indexes waypoints with Random.Range(0, Count), so a non-follow NPC
                // that is allowed to move needs at least one waypoint.
                StartCoroutine(setTarget(0));
            }
        }
    }

    private void OnLevelWasLoaded()
    {
        StartCoroutine(specialIdleAnimations());
    }

    private IEnumerator specialIdleAnimations()
    {
        // Float Random.Range includes both ends, so with the default 30 the wait is 10 to 30
        // seconds.
        float timer = Random.Range(specialIdleMaxTimeInterval / 3, specialIdleMaxTimeInterval);
        yield return new WaitForSeconds(timer);

        // When the NPC is not idle, this only retries after another wait; when idle0 is missing or
        // already playing, the chain ends.
        if (currentAnimation != Animation.idle)
        {
            StartCoroutine(specialIdleAnimations());
        }
        else
        {
            if (hasThisAnimation("idle0"))
            {
                if (currentAnimation != Animation.idle0)
                {
                    setAnimation(Animation.idle0, true);
                    StartCoroutine(specialIdleAnimationEnd());
                }
            }
        }
    }

    private IEnumerator specialIdleAnimationEnd()
    {
        // With the default 10, idle0 plays for about 3.3 to 10 seconds before idle returns, unless
        // another animation has replaced it.
        float timer = Random.Range(specialIdleMaxPlayTime / 3, specialIdleMaxPlayTime);
        yield return new WaitForSeconds(timer);

        if (currentAnimation == Animation.idle0)
        {
            setAnimation(Animation.idle, true);
        }
        StartCoroutine(specialIdleAnimations());
    }

    private IEnumerator setTarget(float startDelay)
    {
        yield return new WaitForSeconds(startDelay);
        targetReached = false;
        // Int Random.Range excludes Count, so any index from 0 to Count-1 can be chosen, including
        // the waypoint just reached.
        target = waypoints[Random.Range(0, waypoints.Count)];
    }

    private IEnumerator setTargetFollowOnly(float startDelay)
    {
        yield return new WaitForSeconds(startDelay);
        targetReached = false;
    }

    void FixedUpdate()
    {
        if (!allowMovement)
        {
            return;
        }

        if (target && !targetReached)
        {
            currentDistance = Vector3.Distance(transform.position, target.transform.position);

            if (currentDistance > followDistance)
            {

                setFacing();
                var adjustedPosition = transform.position;
                // Matching the target's z removes depth from the direction, so movement stays in x
                // and y.
                adjustedPosition.z = target.transform.position.z;
                var targetDir = target.transform.position - adjustedPosition;
                interpVelocity = 1;

                // Each step aims 5 units per second along the direction and lerps by speed. At a
                // 0.02 s fixed step with speed 0.1 and zero offset, the NPC moves 0.1 × 0.1 = 0.01
                // units.
                targetPos = transform.position + targetDir.normalized * 5 * Time.deltaTime;
                transform.position = Vector3.Lerp(transform.position, targetPos + offset, speed);

                if (currentAnimation != Animation.run)
                {
                    setAnimation(Animation.run, true);
                }


                // A waypoint counts as reached within 2 units; a follower stops at followDistance,
                // which the check above already requires it to exceed.
                float targetDistanceToCheck = 2f;
                if (followOnly)
                {
                    targetDistanceToCheck = followDistance;
                }



                if (Vector3.Distance(transform.position, target.transform.position) < targetDistanceToCheck)
                {
                    targetReached = true;

                    if (currentAnimation != Animation.idle)
                    {
                        setAnimation(Animation.idle, true);
                    }

                    if (followOnly)
                    {
                        StartCoroutine(setTargetFollowOnly(Random.Range(2, 4)));
                    }
                    else
                    {
                        StartCoroutine(setTarget(Random.Range(2, 4)));
                    }
                }
            }
        }
    }

    private void setFacing()
    {
        if (target.transform.position.x < transform.position.x && facing != Movement.left)
        {

            setFacing(Movement.left);
        }

        if (target.transform.position.x > transform.position.x && facing != Movement.right)
        {
            setFacing(Movement.right);
        }
    }

    public void setFacing(int i)
    {
        bool spin = false;
        if (facing != i)
        {
            spin = true;
        }

        if (spin)
        {
            facing = i;
            // Rotating 180° about y mirrors the NPC so it faces the other way.
            transform.Rotate(Vector3.up * 180);
        }
    }

    public override void setAnimation(Animation animation, bool isLoop)
    {
        base.setAnimation(animation, isLoop);
        // This is recorded after the base call, so the idle coroutines and FixedUpdate can see
        // what is playing.
        currentAnimation = animation;
    }
}
