using UnityEngine;

/// <summary>
/// On the camera, enabled by GameManager in the Map scene only: the player pans the world map with
/// the Horizontal and Vertical axes, within the four locations.
/// </summary>
public class MapCam : MonoBehaviour
{
    public float speed = 5f;
    public float minXLocation;
    public float maxXLocation;
    public float minYLocation;
    public float maxYLocation;

    private void Update()
    {
        Vector3 moveDir = new Vector3(Input.GetAxis("Horizontal"), Input.GetAxis("Vertical"), 0);
        // Without input the camera stays where GameManager placed it.
        if (moveDir == Vector3.zero) return;

        Vector3 p = transform.position + moveDir * speed * Time.deltaTime;
        transform.position = new Vector3(Mathf.Clamp(p.x, minXLocation, maxXLocation),
            Mathf.Clamp(p.y, minYLocation, maxYLocation), p.z);
    }
}
