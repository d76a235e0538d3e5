using UnityEngine;

/// <summary>
/// On the camera: eases toward target plus offset while enabled (CameraManager.followTarget
/// switches between this and ScrollingCamera). With lockZ the camera keeps its depth; the NPC and
/// battle zooms clear it to move in depth too.
/// </summary>
public class SmoothFollow : MonoBehaviour
{
    public GameObject target;
    public Vector3 offset;
    public float originalSpeed = 2f;
    public float speedMultiplier;
    public bool lockZ = true;

    /// <summary>
    /// Awake runs while this component is still disabled and before OnLevelWasLoaded, so the
    /// camera that the scene holds is registered before GameManager asks CameraManager to follow.
    /// </summary>
    private void Awake()
    {
        CameraManager.Instance.setCurrentCamera(GetComponent<Camera>());
        speedMultiplier = originalSpeed;
    }

    private void LateUpdate()
    {
        if (target == null) return;

        Vector3 goal = target.transform.position + offset;
        if (lockZ) goal.z = transform.position.z;
        transform.position = Vector3.Lerp(transform.position, goal, speedMultiplier * Time.deltaTime);
    }
}
