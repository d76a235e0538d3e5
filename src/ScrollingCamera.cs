using System.Collections;
using UnityEngine;

/// <summary>
/// On the camera: keeps it inside the window of the four locations, easing a share of speed per
/// frame to the window's nearest point, so moving the window (CameraManager) scrolls the camera.
/// </summary>
public class ScrollingCamera : MonoBehaviour
{
    public float minXLocation;
    public float maxXLocation;
    public float minYLocation;
    public float maxYLocation;
    public float speed = 0.25f;

    private int slowdowns;
    private float normalSpeed;

    private void LateUpdate()
    {
        Vector3 goal = new Vector3(Mathf.Clamp(transform.position.x, minXLocation, maxXLocation),
            Mathf.Clamp(transform.position.y, minYLocation, maxYLocation), transform.position.z);
        transform.position = Vector3.Lerp(transform.position, goal, speed);
    }

    public void callSlowdown(float slowTo, float duration)
    {
        StartCoroutine(Slowdown(slowTo, duration));
    }

    /// <summary>
    /// Overlapping slowdowns give back the speed from before the first one when the last ends.
    /// </summary>
    private IEnumerator Slowdown(float slowTo, float duration)
    {
        if (slowdowns++ == 0) normalSpeed = speed;
        speed = slowTo;
        yield return new WaitForSeconds(duration);
        if (--slowdowns == 0) speed = normalSpeed;
    }
}
