using UnityEngine;

/// <summary>
/// Enabled on the followers out of battle: each trails target (the lead) at followDistance per
/// party slot, 2, 4 and 6 units for slots one to three behind a lead in slot zero, like the spread
/// of GameManager.RandomizeAdventurerPositions. It runs while it closes the gap.
/// </summary>
public class AdventurerSmoothFollow : MonoBehaviour
{
    public GameObject target;
    public float speed = 1f;
    public float followDistance = 2f;

    private Adventurer adventurer;
    private bool isWalking;

    private void Start()
    {
        adventurer = GetComponent<Adventurer>();
    }

    private void Update()
    {
        // A hero added in the lobby has no lead to follow until Town gives it one.
        if (target == null) return;

        Vector3 toTarget = target.transform.position - transform.position;
        toTarget.z = 0f;
        float gap = followDistance * (int)adventurer.adventurerPosition;

        // The small margin keeps a follower that has closed the gap from counting as walking.
        bool walking = toTarget.magnitude > gap + 0.01f;
        if (walking)
        {
            Vector3 goal = transform.position + toTarget - toTarget.normalized * gap;
            transform.position = Vector3.MoveTowards(transform.position, goal, speed * Time.deltaTime);
            if (toTarget.x > 0f) adventurer.setFacing(Movement.right);
            if (toTarget.x < 0f) adventurer.setFacing(Movement.left);
        }

        if (walking != isWalking)
        {
            isWalking = walking;
            adventurer.adventurerController.setAnimation(walking ? Animation.run1 : Animation.idle, true);
        }
    }
}
