/*
 * Orthographic camera controller that frames all players, with or without the gem, and can add a
 * short random shake. The framing is a bounding box around the relevant objects, turned into a
 * size and a centre. It is then either applied at once (snap) or approached gradually each frame
 * (follow). The unshaken position is tracked separately so shake offsets never build up. The
 * background camera is positioned from this camera at the end of every frame.
 */
using UnityEngine;

public class MainCameraControl : MonoBehaviour 
{
    private enum CameraState
    {
        Stationary,
        SnapToAllPlayers,
        FollowAllPlayers,
        FollowAllPlayersAndGoal
    }
    private CameraState cameraState;
    /// <summary>
    /// Both start true so the first follow frames ease fully in. After that, easing restarts only
    /// when the target drifts past a threshold, which keeps small jitter from moving the camera.
    /// </summary>
    private bool isCameraZooming;
    private bool isCameraMoving;

    /// <summary>
    /// Position without shake. Following and snapping write here, and transform.position is set to
    /// this plus any shake offset.
    /// </summary>
    private Vector3 nonShakenPosition;
    private bool shaking;
    private float shakeStartTime;

    public void BecomeStationary()
    {
        cameraState = CameraState.Stationary;
    }

    /// <summary>
    /// Snaps at once, and re-snaps every frame while in this state.
    /// </summary>
    public void SnapToAllPlayers()
    {
        cameraState = CameraState.SnapToAllPlayers;
        DoSnapToAllPlayers();
    }

    public void FollowAllPlayers()
    {
        cameraState = CameraState.FollowAllPlayers;
    }

    public void FollowAllPlayersAndGoal()
    {
        cameraState = CameraState.FollowAllPlayersAndGoal;
    }

    private void Awake()
    {
        BecomeStationary();
        nonShakenPosition = transform.position;

        isCameraZooming = true;
        isCameraMoving = true;
    }

    public void Shake()
    {
        shaking = true;
        shakeStartTime = Time.time;
    }

    private void Update()
    {
        Camera camera = GetComponent<Camera>();

        if (cameraState == CameraState.SnapToAllPlayers)
        {
            DoSnapToAllPlayers();
        }
        else if (cameraState == CameraState.FollowAllPlayers || cameraState == CameraState.FollowAllPlayersAndGoal)
        {
            CameraPositioning goalPositioning;
            if (cameraState == CameraState.FollowAllPlayers) {
                goalPositioning = PositioningForAllPlayers();
            } else {
                goalPositioning = PositioningForAllPlayersAndGoal();
            }
            float sizeDifference = Mathf.Abs(goalPositioning.orthographicSize - camera.orthographicSize);
            // Zoom moves 4% of the remaining difference per frame; for example, size 10 with
            // target 14 becomes 10.16. Once it is easing, it continues until within 0.01, then
            // waits until the difference reaches 0.5 again.
            if (isCameraZooming || sizeDifference >= 0.5)
            {
                camera.orthographicSize = Mathf.MoveTowards(camera.orthographicSize, goalPositioning.orthographicSize, 0.04F * sizeDifference);
                isCameraZooming = (sizeDifference >= 0.01F);
            }
            else {
                isCameraZooming = false;
            }

            float distance = (goalPositioning.position - nonShakenPosition).magnitude;
            // Position uses the same hysteresis with an 8% step, a 1.5 unit restart threshold and
            // a 0.01 unit stop threshold.
            if (isCameraMoving || distance >= 1.5)
            {
                nonShakenPosition = Vector3.MoveTowards(nonShakenPosition, goalPositioning.position, distance * 0.08F);
                isCameraMoving = (distance > 0.01F);
            }
            else {
                isCameraMoving = false;
            }
        }

        Vector3 myOldPosition = nonShakenPosition;
        if (shaking)
        {
            float timeDifference = Time.time - shakeStartTime;
            float timeThreshold = Constants.CAMERA_SHAKE_TIME;

            if (timeDifference <= timeThreshold)
            {
                // Each frame of the shake picks a new random direction of unit length, so the
                // offset always has length CAMERA_SHAKE_FACTOR and jumps around the unshaken
                // position.
                Vector2 shakeAmount = UnityEngine.Random.insideUnitCircle.normalized;
                float shakeX = shakeAmount.x * Constants.CAMERA_SHAKE_FACTOR;
                float shakeY = shakeAmount.y * Constants.CAMERA_SHAKE_FACTOR;
                Vector3 combinedShake = new Vector3(shakeX, shakeY, 0);
                myOldPosition = myOldPosition + combinedShake;
            }
            else {
                shaking = false;
            }
        }
        transform.position = myOldPosition;

        BackgroundCameraControl backgroundCameraControl = Helpers.GetBackgroundCameraControl();
        backgroundCameraControl.SetPositionBasedOnMainCamera(camera);
    }

    private void DoSnapToAllPlayers()
    {
        Camera camera = GetComponent<Camera>();

        CameraPositioning goalPositioning = PositioningForAllPlayers();

        camera.orthographicSize = goalPositioning.orthographicSize;
        nonShakenPosition = goalPositioning.position;
    }

    private CameraPositioning PositioningForBoundedArea(BoundedArea boundedArea)
    {
        CameraPositioning positioning;

        Camera camera = GetComponent<Camera>();

        // Default framing, used when there is no area: size 5, centred at (0, 3).
        positioning.orthographicSize = 5;
        positioning.position = new Vector3(0, 3, transform.position.z);

        if (!boundedArea.hasArea)
        {
            return positioning;
        }

        Vector3 topRight = boundedArea.topRight;
        Vector3 bottomLeft = boundedArea.bottomLeft; 

        float boundedHeight = topRight.y - bottomLeft.y;
        float boundedWidth = topRight.x - bottomLeft.x;
        // Orthographic size is half the visible height, so the width is converted through the
        // aspect ratio. For example, a box 20 wide and 6 tall at aspect 2 needs max(3, 5) = 5; a 2
        // unit margin makes 7, and the size never goes below 6.
        var heightSize = boundedHeight*0.5f;
        var widthSize = boundedWidth*0.5f / camera.aspect;
        float sizeNeeded = Mathf.Max(heightSize, widthSize);
        positioning.orthographicSize = Mathf.Max(sizeNeeded + 2, 6);
        // The centre's y is kept no lower than the camera's current size minus one.
        positioning.position = new Vector3((topRight.x + bottomLeft.x) * 0.5f,
                                           Mathf.Max((topRight.y + bottomLeft.y) * 0.5f, camera.orthographicSize - 1),
                                           (topRight.z + bottomLeft.z) * 0.5f);

        return positioning;
    }

    private CameraPositioning PositioningForAllPlayers()
    {
        return PositioningForBoundedArea(AreaForAllPlayers());
    }

    private CameraPositioning PositioningForAllPlayersAndGoal()
    {
        CameraPositioning cameraPositioning = PositioningForBoundedArea(AreaForAllPlayersAndGoal());

        // When players and gem are too spread out, the size is capped at 20 and the centre is
        // pulled toward the gem by the needed size minus 16. For example, a needed size of 24
        // moves the centre up to 8 units toward the gem.
        if (cameraPositioning.orthographicSize > 20)
        {
            var oldSize = cameraPositioning.orthographicSize;
            cameraPositioning.orthographicSize = 20;

            Vector3 goalPosition = Helpers.GetGoal().transform.position;
            Vector3 goalFrameTarget = new Vector3(goalPosition.x, goalPosition.y, cameraPositioning.position.z);
            cameraPositioning.position = Vector3.MoveTowards(cameraPositioning.position, goalFrameTarget, oldSize - 16);
        }
        return cameraPositioning;
    }

    private BoundedArea AreaForAllPlayers()
    {
        BoundedArea boundedArea;
        // Starts with inverted infinite bounds so the first renderer sets every edge.
        boundedArea.topRight = new Vector3(float.NegativeInfinity, float.NegativeInfinity, transform.position.z);
        boundedArea.bottomLeft = new Vector3(float.PositiveInfinity, float.PositiveInfinity, transform.position.z);

        GameObject[] playerObjs = GameObject.FindGameObjectsWithTag(Constants.TAG_PLAYER);
        // With no tagged players there is no area, so PositioningForBoundedArea uses its default
        // framing.
        if (playerObjs.Length == 0)
        {
            boundedArea.hasArea = false;
            return boundedArea;
        }

        foreach (GameObject playerObj in playerObjs)
        {
            Bounds bounds = playerObj.renderer.bounds;

            if (bounds.max.x > boundedArea.topRight.x)
            {
                boundedArea.topRight.x = bounds.max.x;
            }
            if (bounds.max.y > boundedArea.topRight.y)
            {
                boundedArea.topRight.y = bounds.max.y;
            }
            if (bounds.min.x < boundedArea.bottomLeft.x)
            {
                boundedArea.bottomLeft.x = bounds.min.x;
            }
            if (bounds.min.y < boundedArea.bottomLeft.y)
            {
                boundedArea.bottomLeft.y = bounds.min.y;
            }
        }

        boundedArea.hasArea = true;
        return boundedArea;
    }

    private BoundedArea AreaForAllPlayersAndGoal()
    {
        BoundedArea boundedArea = AreaForAllPlayers();
        Goal goal = Helpers.GetGoal();
        // The gem alone is enough to make an area, and its container's collider bounds are used
        // rather than the gem's renderer.
        if (goal != null)
        {
            boundedArea.hasArea = true;
            Collider goalContainer = goal.transform.parent.collider;
            Bounds goalBounds = goalContainer.bounds;
            if (goalBounds.max.x > boundedArea.topRight.x)
            {
                boundedArea.topRight.x = goalBounds.max.x;
            }
            if (goalBounds.max.y > boundedArea.topRight.y)
            {
                boundedArea.topRight.y = goalBounds.max.y;
            }
            if (goalBounds.min.x < boundedArea.bottomLeft.x)
            {
                boundedArea.bottomLeft.x = goalBounds.min.x;
            }
            if (goalBounds.min.y < boundedArea.bottomLeft.y)
            {
                boundedArea.bottomLeft.y = goalBounds.min.y;
            }
        }

        return boundedArea;
    }
}
