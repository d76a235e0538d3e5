using UnityEngine;

/// <summary>
/// Enabled on the lead adventurer out of battle: walks with the Horizontal and Vertical axes, the
/// way MainAdventurer moves, facing the way it goes and running while it moves. It stands still
/// while input is locked (talks, camera zooms).
/// </summary>
public class LeadingAdventurer : MonoBehaviour
{
    public float speed = 1f;

    private Adventurer adventurer;
    private bool isWalking;

    private void Start()
    {
        adventurer = GetComponent<Adventurer>();
    }

    private void Update()
    {
        Vector3 moveDir = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
        if (GameManager.Instance.inputLocked) moveDir = Vector3.zero;

        transform.position += moveDir * speed * Time.deltaTime;

        if (moveDir.x > 0f) adventurer.setFacing(Movement.right);
        if (moveDir.x < 0f) adventurer.setFacing(Movement.left);

        bool walking = moveDir != Vector3.zero;
        if (walking != isWalking)
        {
            isWalking = walking;
            adventurer.adventurerController.setAnimation(walking ? Animation.run1 : Animation.idle, true);
        }
    }
}
