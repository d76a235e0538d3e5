/*
 * Coordinates the scene camera: a lazily found singleton holds the current Camera together with
 * its SmoothFollow and ScrollingCamera components, and switches between them so that only one
 * drives the camera at a time. Coroutines run timed effects such as zooms onto a temporary target,
 * a boss intro, slow motion and a damped shake, most of them hiding UI canvases and locking
 * GameManager input until they end. setCurrentCamera must run before the follow and zoom methods,
 * since they read the cached components. Scrolling bounds are shifted, centered or reset here to
 * move the scrolling camera's window along x.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class CameraManager : MonoBehaviour
{
    private static CameraManager _instance;

    public static CameraManager Instance
    {
        get
        {
            // Looked up by a scene search and cached; if no CameraManager exists it stays null and
            // the search runs again on the next access.
            if (_instance == null)
            {
                _instance = FindObjectOfType<CameraManager>();
            }

            return _instance;
        }
    }

    /// <summary>
    /// Set by cameraShake while it runs; callCameraShake drops requests while it is true.
    /// </summary>
    public bool isShaking;
    /// <summary>
    /// Handle of the running CameraZoomIn, kept so a new zoom can stop it.
    /// </summary>
    private Coroutine zoomCoroutine;

    public CameraEffects cameraEffects;

    [Header("Boss Names")]
    public Animator bossCamAnimator;
    public Text bossCamText;
    public GameObject bossCamObject;

    [Header("Camera Marker")]
    public Camera currentCamera;

    // Camera marker is an invisible object that moves the camera to simulate
    // the group moving forward
    public GameObject cameraMarker;
    public Vector3 cameraMarkerBattlePosition;
    public SmoothFollow smoothFollow;
    public ScrollingCamera scrollingCamera;
    public MapCam mapCam;
    public GameObject lobbyEffects;
    /// <summary>
    /// Raised by other code to release NPCCameraZoomIn from WaitComplete; the coroutine sets it
    /// back to false.
    /// </summary>
    public bool waitComplete;

    private void Start()
    {
        // Stays null when no object carries the CameraMarker tag.
        cameraMarker = GameObject.FindGameObjectWithTag("CameraMarker");
    }

    public void setCurrentCamera(Camera _camera)
    {
        currentCamera = _camera;

        // GetComponent yields null for a missing component, and followTarget then returns without
        // doing anything.
        smoothFollow = currentCamera.GetComponent<SmoothFollow>();
        scrollingCamera = currentCamera.GetComponent<ScrollingCamera>();
    }

    public void SetScrollingCameraBounds(float minX, float maxX, float minY, float maxY)
    {
        Debug.Log("Set Scrolling Camera Bounds");
        // Each bound is applied only when below 999, so 999 or more leaves that bound unchanged;
        // e.g. (2, 999, 0, 5) updates minX, minY and maxY only.
        if( minX < 999f)  scrollingCamera.minXLocation = minX;
        if (maxX < 999f) scrollingCamera.maxXLocation = maxX;
        if (minY < 999f) scrollingCamera.minYLocation = minY;
        if (maxY < 999f)scrollingCamera.maxYLocation = maxY;
    }

    public void updateScrollingCamera(Vector3 _position)
    {
        // Shifts both x bounds by the absolute distance from the camera's x to _position.x,
        // keeping the window's width; e.g. camera at 2 and target at 5 adds 3 to both, target at
        // -1 subtracts 3.
        if(_position.x > currentCamera.transform.position.x)
        {
            float amountToMove = currentCamera.transform.position.x - _position.x;
            if (amountToMove < 0f) amountToMove *= -1f;
            scrollingCamera.minXLocation += amountToMove;
            scrollingCamera.maxXLocation += amountToMove;

        }
        else
        {
            float amountToMove = currentCamera.transform.position.x - _position.x;
            if (amountToMove < 0f) amountToMove *= -1f;
            scrollingCamera.minXLocation -= amountToMove;
            scrollingCamera.maxXLocation -= amountToMove;

        }

    }

    // calling camera move
    public void callMoveCameraMarker(Vector3 _position)
    {
        // moveCameraMarker compares and moves only along x, so only the offset's 1 in x affects
        // where the marker stops.
        Vector3 offset = new Vector3(1f, 0.5f, 0f);
        StartCoroutine(moveCameraMarker(_position + offset));
    }

    private IEnumerator moveCameraMarker(Vector3 _position)
    {
        print("Move camera Marker");
        float runSpeed = 0.1f;
        // Steps right 0.1 per frame until the marker's x reaches the target, so it can overshoot
        // by up to 0.1 (0 to 0.25 ends at 0.3), and it ends at once if the target is to the left.
        while (cameraMarker.transform.position.x < _position.x)
        {
            cameraMarker.transform.position += new Vector3(runSpeed, 0f, 0f);
            yield return null;
        }
    }

    public void SetCameraMarkerBattlePosition()
    {
        cameraMarker.transform.localPosition = cameraMarkerBattlePosition;
    }

    // Camera follow
    public void followTarget(GameObject target, bool _follow)
    {
        // Returns silently if either component is missing, e.g. before setCurrentCamera or on a
        // camera without them.
        if (smoothFollow == null) return;
        if (scrollingCamera == null) return;

        // Enables exactly one of the two components; when not following, the previous target is
        // left in place.
        if (_follow)
        {
            smoothFollow.enabled = true;
            scrollingCamera.enabled = false;
            smoothFollow.target = target;
        }
        else
        {
            smoothFollow.enabled = false;
            scrollingCamera.enabled = true;
        }
    }

    public void CallSmoothFollowAlterSpeed(float multiplyBy, float duration)
    {
        StartCoroutine(SmoothFollowAlterSpeed(multiplyBy, duration));
    }

    private IEnumerator SmoothFollowAlterSpeed(float multiplyBy, float duration)
    {
        // Example: originalSpeed 2 and multiplyBy 5 give a multiplier of 10 for the duration, then
        // it is set to 2, not to whatever it was before the call.
        float speedUp = smoothFollow.originalSpeed * multiplyBy;
        smoothFollow.speedMultiplier = speedUp;


        // WaitForSeconds counts scaled time, so slow motion stretches the boost.
        yield return new WaitForSeconds(duration);
        smoothFollow.speedMultiplier = smoothFollow.originalSpeed;
    }




    public void scrollingCameraSlowdown()
    {
        scrollingCamera.callSlowdown(0.1f, 4f);
    }

    public void followCameraSlowdown()
    {
        // The slowdown target is half the scrolling camera's current speed.
        float slowTo = scrollingCamera.speed / 2f;
        scrollingCamera.callSlowdown(slowTo, 2f);
    }

    // Reset Scrolling Camera
    public void resetScrollingCamera()
    {
        // Fixed window 2 units wide in x and 1 in y.
        scrollingCamera.minXLocation = -8.22f;
        scrollingCamera.maxXLocation = -6.22f;

        scrollingCamera.minYLocation = 6.3f;
        scrollingCamera.maxYLocation = 7.3f;

        scrollingCamera.speed = 0.25f;

    }

    // Camera Zoom
    public void callCameraZoomIn(GameObject zoomTarget, float duration)
    {
        // Stops an earlier zoom still running.
        if (zoomCoroutine != null) StopCoroutine(zoomCoroutine);
        zoomCoroutine = StartCoroutine(CameraZoomIn(zoomTarget, 2f));
    }

    private IEnumerator CameraZoomIn(GameObject zoomTarget, float duration)
    {
        // Saved so the follow target can be restored after the zoom.
        GameObject originalTarget = smoothFollow.target;
        // A new GameObject is created on each call and destroyed once the zoom is over.
        GameObject newTarget = new GameObject();
        // Sits 2 above the zoom target and 9 further along negative z; lockZ is cleared while it
        // is followed and set again afterwards.
        newTarget.transform.position = zoomTarget.transform.position + new Vector3(0f, 2f, -9f);
        Debug.Log("-0-------------new target:" + newTarget.transform.position);

        // Hides the battle, clock and adventurer UI and locks input for the whole zoom; the end of
        // the coroutine restores each of them.
        BattleCanvas.Instance.setCanvasGroup(0);
        ClockCanvas.Instance.cg.alpha = 0f;
        AdventurerCanvas.Instance.cg.alpha = 0f;
        GameManager.Instance.inputLocked = true;

        smoothFollow.enabled = true;
        scrollingCamera.enabled = false;
        smoothFollow.target = newTarget;
        smoothFollow.lockZ = false;

        yield return new WaitForSeconds(duration);

        // Hands control back to the scrolling camera and destroys the temporary target;
        // bossCamObject is hidden here as well.
        smoothFollow.target = originalTarget;
        smoothFollow.lockZ = true;
        smoothFollow.enabled = false;
        scrollingCamera.enabled = true;
        Destroy(newTarget);



        AdventurerCanvas.Instance.cg.alpha = 1f;
        GameManager.Instance.inputLocked = false;

        bossCamObject.SetActive(false);
        ClockCanvas.Instance.cg.alpha = 1f;
        BattleCanvas.Instance.setCanvasGroup(1.0f);

    }


    // Camera zoom for npc
    public void callNPCCameraZoomIn(GameObject zoomTarget, float duration)
    {
        StartCoroutine(NPCCameraZoomIn(zoomTarget));
    }

    /// <summary>
    /// Moves the camera to a point 2 above the NPC at z -5.5 and holds there until waitComplete is
    /// set, then pulls back for 1.25 s to the original target's x and y at z -10.5 before restoring
    /// the original target. Unlike CameraZoomIn, SmoothFollow stays enabled and the scrolling
    /// camera stays disabled afterwards.
    /// </summary>
    private IEnumerator NPCCameraZoomIn(GameObject zoomTarget)
    {
        // smoothFollow.target must already be set, as its position is read a few lines below.
        GameObject originalTarget = smoothFollow.target;

        GameObject temporaryTarget = new GameObject();
        temporaryTarget.transform.position = new Vector3(originalTarget.transform.position.x, originalTarget.transform.position.y, -10.5f);

        GameObject newTarget = new GameObject();
        newTarget.transform.position = new Vector3(zoomTarget.transform.position.x, zoomTarget.transform.position.y, 0f) + new Vector3(0f, 2f, -5.5f);

        ClockCanvas.Instance.cg.alpha = 0f;
        GameManager.Instance.inputLocked = true;

        smoothFollow.enabled = true;
        scrollingCamera.enabled = false;
        smoothFollow.target = newTarget;

        smoothFollow.lockZ = false;
        yield return WaitComplete();
        // Reset right after the wait so a later NPC zoom does not pass WaitComplete at once.
        waitComplete = false;
        smoothFollow.target = temporaryTarget;
        yield return new WaitForSeconds(1.25f);
        smoothFollow.lockZ = true;
        smoothFollow.target = originalTarget;
        Destroy(temporaryTarget);
        Destroy(newTarget);


        GameManager.Instance.inputLocked = false;

        ClockCanvas.Instance.cg.alpha = 1f;



        // Clears NPCManager's talking flag only once the camera is back on the original target.
        NPCManager.Instance.isTalking = false;
    }

    /// <summary>
    /// Polls once per frame and never finishes if waitComplete is never set.
    /// </summary>
    private IEnumerator WaitComplete()
    {
        while (waitComplete != true)
        {
            yield return null;
        }
    }


    // Camera zoom for boss enter
    public void callCameraZoomIn(GameObject zoomTarget, string bossName, EnemyCanvas ec)
    {
        StartCoroutine(BossCameraZoomIn(zoomTarget, bossName, ec));
    }

    /// <summary>
    /// Shows the boss name panel for 3.5 s with UI hidden and input locked, then starts half-speed
    /// slow motion, plays the Camera animator state and follows the boss with a small offset for 2
    /// s, before restoring the scrolling camera and UI and fading in the enemy canvas.
    /// </summary>
    private IEnumerator BossCameraZoomIn(GameObject zoomTarget, string bossName, EnemyCanvas ec)
    {

        BattleCanvas.Instance.setCanvasGroup(0);
        ClockCanvas.Instance.cg.alpha = 0f;
        bossCamObject.SetActive(true);
        bossCamText.text = bossName;
        AdventurerCanvas.Instance.cg.alpha = 0f;
        GameManager.Instance.inputLocked = true;
        yield return new WaitForSeconds(3.5f);
        callSlowMotion(2.5f, 0.5f);
        bossCamAnimator.CrossFade("Camera", 0f);

        smoothFollow.enabled = true;
        scrollingCamera.enabled = false;
        smoothFollow.offset = new Vector3(0f,0.3f,0.03f);
        smoothFollow.target = zoomTarget;
        // With timeScale at 0.5 this scaled 2 s lasts about 4 real seconds, while the slow
        // motion's scaled 2.5 s lasts about 5, so the game stays slowed for about a second after
        // control returns.
        yield return new WaitForSeconds(2f);

        smoothFollow.offset = new Vector3(0f, 0f, 0f);
        smoothFollow.enabled = false;
        scrollingCamera.enabled = true;

        AdventurerCanvas.Instance.cg.alpha = 1f;
        GameManager.Instance.inputLocked = false;

        bossCamObject.SetActive(false);

        ec.callFadeCanvas(1f);
        ClockCanvas.Instance.cg.alpha = 1f;
        BattleCanvas.Instance.setCanvasGroup(1.0f);
    }

    //slow motion
    public void callSlowMotion(float slowMotionDuration, float motionSpeed)
    {
        StartCoroutine(slowMotion(slowMotionDuration, motionSpeed));
    }

    private IEnumerator slowMotion(float _slowMotionDuration, float _motionSpeed)
    {
        // timeScale is global; overlapping calls do not stack, and the first to finish sets it
        // back to 1.
        Time.timeScale = _motionSpeed;
        yield return new WaitForSeconds(_slowMotionDuration);
        Time.timeScale = 1.0f;
    }

    //move scrolling camera to something
    public void moveScrollingCamera(Vector3 nextPosition)
    {
        // Only the sign of this distance is checked, and only for logging.
        float xDistance = currentCamera.transform.position.x - nextPosition.x;

        if (xDistance < 0f)
        {
            Debug.Log("Should process moving camera left");
        }

        if (xDistance > 0f)
        {
            Debug.Log("Should process moving camera right");
        }

        // Centers a 2-unit window on the target x; e.g. 10 gives bounds 9 to 11.
        scrollingCamera.minXLocation = nextPosition.x - 1f;
        scrollingCamera.maxXLocation = nextPosition.x + 1f;

    }

    private IEnumerator processMoveScrollingCamera(Vector3 nextPosition)
    {
        ScrollingCamera scrollingCamera = currentCamera.GetComponent<ScrollingCamera>();

        // Moves the camera and both bounds 0.15 per frame until the camera passes nextPosition.x;
        // the <= makes it step once even when already level.
        while (Instance.currentCamera.transform.position.x <= nextPosition.x)
        {
            currentCamera.transform.position += new Vector3(0.15f, 0f, 0f);

            scrollingCamera.minXLocation = scrollingCamera.minXLocation + 0.15f;
            scrollingCamera.maxXLocation = scrollingCamera.maxXLocation + 0.15f;

            yield return new WaitForEndOfFrame();
        }
    }

    private IEnumerator processMoveScrollingCameraLeft(Vector3 nextPosition)
    {
        ScrollingCamera scrollingCamera = currentCamera.GetComponent<ScrollingCamera>();

        // Mirror of processMoveScrollingCamera, stepping left.
        while (Instance.currentCamera.transform.position.x >= nextPosition.x)
        {
            currentCamera.transform.position -= new Vector3(0.15f, 0f, 0f);

            scrollingCamera.minXLocation = scrollingCamera.minXLocation - 0.15f;
            scrollingCamera.maxXLocation = scrollingCamera.maxXLocation - 0.15f;

            yield return new WaitForEndOfFrame();
        }
    }

    // button call
    public void setBattleCameraSide(bool isLefts, bool isRights)
    {
        // Only right: center shifted +4 in x; only left: shifted -4; both: the center itself;
        // neither: nothing happens.
        if (isRights == true && isLefts == false)
        {
            moveScrollingCamera(BattleGrid.Instance.centerPosition.transform.position + new Vector3(4f, 0f, 0f));
        }

        if (isRights == false && isLefts == true)
        {
            print("is left");
            moveScrollingCamera(BattleGrid.Instance.centerPosition.transform.position + new Vector3(-4f, 0f, 0f));
        }

        if (isRights == true && isLefts == true)
        {
            moveScrollingCamera(BattleGrid.Instance.centerPosition.transform.position);
        }
    }

    // shake camera
    public void callCameraShake(float duration)
    {
        if (isShaking) return;
        StartCoroutine(cameraShake(duration, 0.2f));
    }

    private IEnumerator cameraShake(float duration, float magnitude)
    {
        isShaking = true;
        Transform mainCam = currentCamera.transform;
        float elapsed = 0f;

        while (elapsed < duration)
        {
            elapsed += Time.deltaTime;

            float percentComplete = elapsed / duration;
            // damper is 1 for the first 75% of the duration, then falls linearly to 0; e.g. at
            // 87.5% it is 1 - (3.5 - 3) = 0.5.
            float damper = 1f - Mathf.Clamp(4f * percentComplete - 3f, 0f, 1f);

            // Random offsets in [-1, 1] scaled by magnitude and damper are added to the position
            // the last frame left, so they accumulate and the position is not restored at the end.
            float x = Random.value * 2f - 1f;
            float y = Random.value * 2f - 1f;
            x *= magnitude * damper;
            y *= magnitude * damper;
            mainCam.position = new Vector3(mainCam.position.x + x, mainCam.position.y + y, mainCam.position.z);
            yield return null;
        }
        isShaking = false;
    }
}
