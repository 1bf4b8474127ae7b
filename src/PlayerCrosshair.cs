/*
 * Keeps a crosshair object positioned either by mouse world coordinates or by joystick direction
 * around a start point, and records the current and previous joystick-driven positions.
 * OnCrosshairCreated must run before either Move method, since both read playerController.isDead
 * and do nothing once it is true. Start caches the camera depth, and Update turns it into
 * world-space screen edges each frame for mouse clamping. Joystick input flows through the two
 * UpdateJoystickCursorPosition overloads into SetCursorPosition, which keeps the cursor within 3
 * units of the start point and, when the stick is released, draws it back toward 0.8 units along
 * the last aimed direction.
 */
using UnityEngine;

public class PlayerCrosshair : MonoBehaviour {

    private PlayerController playerController;

    /// <summary>
    /// Depth from the camera to the crosshair along z, used as the viewport z in Update; for
    /// example, a camera at z -10 and a crosshair at 0 give 10.
    /// </summary>
    private float distance;
    private float rightBorder;
    private float leftBorder;
    private float topBorder;
    private float bottomBorder;

    private Vector3 currentCursorPosition;
    private Vector3 previousCursorPosition;

	public Vector3 CursorPosition {
		get {
			return currentCursorPosition;
		}
	}

    public Vector3 PreviousCursorPosition {
        get {
            return previousCursorPosition;
        }
    }

    // Mobile
    private Vector2 lastAimingDirection = Vector2.right;
    private float maxDistanceToAimingCursor = 3f;
    private float minDistanceToAimingCursor = 0.8f;
    private float joystickCursorReturnMovementSpeed = 2f;

    /// <summary>
    /// Distance from the start point to the cursor after the last joystick update; the release
    /// branch shrinks it starting from this value.
    /// </summary>
    private float currentDistanceToCursor;

    private void Awake() {

        currentCursorPosition = new Vector3();
        previousCursorPosition = currentCursorPosition;
    }

    // GLOBAL AIM ASSIST
    private float aimingSpeedMultiplier = 0.5f;
    private float autoAimOffset = 1.0f;
    private float autoAimNumberOfRays = 5f;
    private float aimAssistStickyFactor = 0.5f;
    
    private void Start () {
        distance = (transform.position - Camera.main.transform.position).z;
    }
    
    public void OnCrosshairCreated (PlayerController playerController) {
        this.playerController = playerController;
    }
    
    private void Update () {
        rightBorder = Camera.main.ViewportToWorldPoint (new Vector3 (1,0,distance)).x;
        leftBorder = Camera.main.ViewportToWorldPoint (new Vector3 (0,0,distance)).x;
        topBorder = Camera.main.ViewportToWorldPoint (new Vector3 (0,1,distance)).y;
        bottomBorder = Camera.main.ViewportToWorldPoint (new Vector3 (0,0,distance)).y;
    }  

    public void MoveByMouse (float posX, float posY) {
        if (!playerController.isDead) {
            // Clamps to the edges computed in the latest Update, so a mouse outside the view pins
            // the crosshair to the border.
            if (posX > rightBorder) {
                posX = rightBorder;
            }
            if (posX < leftBorder) {
                posX = leftBorder;
            }
            if (posY > topBorder) {
                posY = topBorder;
            }
            if (posY < bottomBorder) {
                posY = bottomBorder;
            }
            // Only the transform moves here; CursorPosition and PreviousCursorPosition keep their
            // last joystick-driven values.
            transform.position = new Vector2 (posX, posY);
        }
    }

    public void MoveByJoystickController (float startPositionX, float startPositionY, float playerActionsTargetMoveX, float playerActionsTargetMoveY) {
        if (!playerController.isDead) {
            UpdateJoystickCursorPosition (startPositionX, startPositionY, playerActionsTargetMoveX, playerActionsTargetMoveY);
        }
    }

    public void SetCursorPosition (Vector3 worldPosition) {
        transform.position = worldPosition;

        // Current is shifted into previous first, so PreviousCursorPosition is always the position
        // from the call before.
        previousCursorPosition = currentCursorPosition;
        currentCursorPosition = worldPosition;
    }

    
    public void UpdateJoystickCursorPosition (float startPosX, float startPosY, float playerActionsTargetMoveX, float playerActionsTargetMoveY) {
        Vector2 position = new Vector2 (playerActionsTargetMoveX, playerActionsTargetMoveY);

        // A zero stick vector normalizes to zero, which selects the release branch in the overload
        // below.
        var direction = position.normalized;

        UpdateJoystickCursorPosition (startPosX, startPosY, direction);

        // Recorded after moving, and only for a non-zero direction, so a released stick keeps
        // aiming where it last pointed.
        if (direction != Vector2.zero) {
            lastAimingDirection = direction;
        }
    }
    
    public void UpdateJoystickCursorPosition (float startPosX, float startPosY, Vector2 direction) {
        Vector2 currentCrossHairPosition = transform.position;
        Vector2 nextTargetPosition = currentCrossHairPosition + direction * SettingsManager.Instance.CrossHairSpeed * Time.deltaTime;
        Vector2 startPoint = new Vector2 (startPosX, startPosY);

        float distance = Vector2.Distance (startPoint, nextTargetPosition);

        // Example: with the start at (0,0), a crosshair at (2.9,0) moving right by 0.5 this frame
        // reaches (3.4,0) and is pulled back to (3,0).
        if (distance > maxDistanceToAimingCursor) {
            nextTargetPosition = startPoint + (nextTargetPosition - startPoint).normalized * maxDistanceToAimingCursor;

            currentDistanceToCursor = maxDistanceToAimingCursor;
        }

        if (direction == Vector2.zero) {
            // At a return speed of 2 units per second, the cursor shrinks from 3 to the 0.8 floor
            // in 1.1 seconds.
            currentDistanceToCursor -= joystickCursorReturnMovementSpeed * Time.deltaTime;

            currentDistanceToCursor = Mathf.Max (currentDistanceToCursor, minDistanceToAimingCursor);

            nextTargetPosition = startPoint + lastAimingDirection.normalized * currentDistanceToCursor;
        }

        // Recomputed from the final position, so the next release starts shrinking from where the
        // cursor really is.
        currentDistanceToCursor = Vector2.Distance (startPoint, nextTargetPosition);

        SetCursorPosition (nextTargetPosition);
    }
}
