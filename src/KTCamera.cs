/*
 * Moves the camera from its starting pose to a back view behind the target, then lets the player
 * orbit it by mouse drag or single-finger swipe and eases it back to its stored offset once input
 * stops. LateUpdate drives the camera each frame through a state field: Starting during the
 * opening flight, Back or Top once settled, and Rotating while SwitchCamera's blend to the other
 * preset runs. Each time a view settles, SetUpDiffs records the camera's offset from the target,
 * and RevertCamera returns to that offset. After SetupForRagdoll the camera instead keeps a fixed
 * world offset from the ragdoll and looks at it.
 */
using UnityEngine;

public class KTCamera : MonoBehaviour
{
	public Transform target;
	public float speed = 0.0f;
	public bool changeZPos = false;
	public Vector3 targetPos;
	public Vector3 targetRotation;
	public Vector3 topTargetPos;
	public Vector3 topTargetRotation;
	public Transform targetTransform;

	/// <summary>
	/// Camera-minus-target offsets in local position and Euler angles, recorded by SetUpDiffs.
	/// RevertCamera eases the camera back to target plus these values.
	/// </summary>
	Vector3 posDiff = Vector3.zero;
	Vector3 angleDiff = Vector3.zero;
	bool shouldRevert = false;

	Vector3 ragdollPosDiff = Vector3.zero;

	float minYPos;
	float maxYPos;

	bool isIndependent = false;
	bool shouldChangeZPos = false;
	bool rotateEndCamera = false;

	[HideInInspector]
	public bool startingRotation = false;

	/// <summary>
	/// Starting until the opening flight settles, then Back or Top. Rotating is set only by
	/// SwitchCamera, which also sets targetState, so ChangeCameraAngles always has a preset to
	/// blend toward.
	/// </summary>
	Constants.CameraState state;
	Constants.CameraState targetState;

	Transform ragdoll;
	Transform myTransform;

	void Start ()
	{
		state = Constants.CameraState.kCameraStarting;
		startingRotation = true;
		myTransform = transform;
		SetUpDiffs ();
		SetMinMaxPositions();
	}

	void SetUpDiffs ()
	{
		// Recomputed after every settle, so a revert returns to the view that was just reached
		// rather than to the one from Start.
		posDiff = new Vector3 (myTransform.localPosition.x - target.localPosition.x, myTransform.localPosition.y - target.localPosition.y, myTransform.localPosition.z - target.localPosition.z);
		angleDiff = new Vector3 (myTransform.localEulerAngles.x - target.localEulerAngles.x, myTransform.localEulerAngles.y - target.localEulerAngles.y,
			myTransform.localEulerAngles.z - target.localEulerAngles.z);
	}

	void LateUpdate ()
	{
		if (target == null)
			return;

		// GetToRotate returns false on every path, so the live-rotation check runs whenever the
		// state is Back or Top. The opening flight happens as a side effect of the call.
		bool shouldRotate = GetToRotate ();

		if (shouldRotate == false) {
			if (state == Constants.CameraState.kCameraBack || state == Constants.CameraState.kCameraTop) {
				CheckForLiveRotation (); //rotation allowed for mouse/touch
			}
		}

		if (state == Constants.CameraState.kCameraRotating) {
			ChangeCameraAngles ();
		}

		CheckForRagdollMovement ();
	}

	#region main camera movement
	bool GetToRotate ()
	{
		bool shouldRotate = false;

		if (startingRotation) {
			// Lerping by deltaTime each frame is an exponential approach: at 60 fps each frame
			// covers about 1/60 of the remaining distance. Fog switches on, and rotation starts
			// blending, only once the camera is within 25 units.
			myTransform.localPosition = Vector3.Lerp (myTransform.localPosition, targetPos, Time.deltaTime * 1.0f);
			float dist = Vector3.Distance (targetPos, myTransform.localPosition);
			if (dist <= 25.00f) {
				if(RenderSettings.fog == false)
					RenderSettings.fog = true;
				
				myTransform.localRotation = Quaternion.Lerp (myTransform.localRotation, Quaternion.Euler (targetRotation), Time.deltaTime * 1.0f);	
				// Below 0.5 units the camera snaps exactly onto the preset, records fresh offsets
				// and the Y band, and enters Back, which enables live rotation.
				if (dist < 0.5f) {
					myTransform.localEulerAngles = targetRotation;
					myTransform.localPosition = targetPos;
					shouldRotate = false;
					startingRotation = false;
					SetUpDiffs ();
					SetMinMaxPositions();
					state = Constants.CameraState.kCameraBack;
				} else {
					shouldRotate = false;
				}
			} else {
				shouldRotate = false;
			}
		}
		
		return shouldRotate;
	}

	void CheckForPreDefinedRotation ()
	{

		if (Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer) {
			// A fixed step in degrees per call, 2.5 on mobile and 1 elsewhere, so the orbit speed
			// scales with how often this is called.
			myTransform.RotateAround (target.position, Vector3.down, 2.5f);
		} else {
			myTransform.RotateAround (target.position, Vector3.down, 1f);
		}
	}


	#endregion
	void CheckForLiveRotation ()
	{
		if (startingRotation)
			return;

		if (Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer) {

			// On desktop, holding the left button orbits by mouse X. Once a drag has happened
			// (shouldRevert), releasing the button eases the camera back. A zero posDiff means no
			// offset was recorded, so no revert is attempted.
			if (Input.GetMouseButton (0) && GameController.SharedController ().UsingControls == false) {
				RotateCamera (Input.GetAxis ("Mouse X"), false);
			} else if (posDiff != Vector3.zero && GameController.SharedController ().UsingControls == false && shouldRevert) {
				RevertCamera ();
			}
		} else {
			if (GameController.SharedController ().UsingControls == false && Input.touchCount == 1) {
				Touch touch = Input.GetTouch (0);

				if (touch.phase == TouchPhase.Moved) {

					// Negating the delta and rotating about down gives the same turn as mouse
					// input about up. A 20-pixel rightward swipe gives -2, which equals +2 × speed
					// degrees about up.
					RotateCamera (-touch.deltaPosition.x * 0.1f, true);
				}
			} else if (posDiff != Vector3.zero && GameController.SharedController ().UsingControls == false && shouldRevert) {
				RevertCamera ();
			}
		}
	}

	void CheckForRagdollMovement ()
	{
		if (isIndependent) {
			// Keeps the world-space offset captured in SetupForRagdoll. It runs last in
			// LateUpdate, so it overrides any other movement made in the same frame.
			Vector3 rPos = new Vector3 (ragdoll.position.x + ragdollPosDiff.x, ragdoll.position.y + ragdollPosDiff.y, ragdoll.position.z + ragdollPosDiff.z);
			myTransform.position = rPos;
			myTransform.LookAt (ragdoll.position);
		}
	}

	void DeAttachCamera ()
	{
		// Reparents the camera next to the player and retargets to the target's parent. Offsets
		// are then re-recorded against the new target.
		myTransform.parent = GameController.SharedController ().player.transform.parent;
		target = target.parent;
		SetUpDiffs ();
	}

	void RotateCamera (float val, bool touch)
	{
		// Input is ignored until the game has started and interaction is allowed.
		if (GameController.SharedController ().CanInteract == false || GameController.SharedController().HasGameStarted == false)
			return;

		// The first drag after a finished revert records the Y band around the settled height.
		if (shouldRevert == false) {
			SetMinMaxPositions();
		}

		Vector3 rDir = Vector3.zero;
		Vector3 rPoint = target.position;

		if (touch)
			rDir = Vector3.down;
		else
			rDir = Vector3.up;

		if (changeZPos) {
			rPoint = targetTransform.position;
		}

		myTransform.RotateAround (rPoint, rDir, val * speed);

		shouldRevert = true;
	}

	void RevertCamera ()
	{
		// Y is kept at its current value, so only the horizontal offset is reverted. The revert
		// ends once position is within 0.05 units, even if rotation is still blending.
		Vector3 rPos = new Vector3 (target.localPosition.x + posDiff.x, transform.localPosition.y, target.localPosition.z + posDiff.z);
		transform.localPosition = Vector3.Lerp (transform.localPosition, rPos, Time.deltaTime * 3f);

		Vector3 rAngle = new Vector3 (target.localEulerAngles.x + angleDiff.x, target.localEulerAngles.y + angleDiff.y, target.localEulerAngles.z + angleDiff.z);
		myTransform.localRotation = Quaternion.Slerp (myTransform.localRotation, Quaternion.Euler (rAngle), Time.deltaTime * 3f);

		float dist = Vector3.Distance (myTransform.localPosition, rPos);
		if (dist < 0.05f) {
			shouldRevert = false;
		}
	}

	void SetMinMaxPositions()
	{
		// The band runs from 0.9 below to 0.6 above the current local Y. For example, y = 5 gives
		// a band of 4.1 to 5.6.
		minYPos = myTransform.localPosition.y - 0.9f;
		maxYPos = myTransform.localPosition.y + 0.6f;
	}

	#region state
	void ChangeCameraAngles ()
	{
		Vector3 tPos = Vector3.zero;
		Vector3 tRot = Vector3.zero;

		if (targetState == Constants.CameraState.kCameraBack) {
			tPos = targetPos;
			tRot = targetRotation;
		} else if (targetState == Constants.CameraState.kCameraTop) {
			tPos = topTargetPos;
			tRot= topTargetRotation;
		}

		// A factor of 5 makes the switch faster than the opening flight. At 0.5 units the camera
		// snaps onto the preset and re-records its offsets.
		myTransform.localPosition = Vector3.Lerp (myTransform.localPosition, tPos, Time.deltaTime * 5f);
		myTransform.localRotation = Quaternion.Lerp (myTransform.localRotation, Quaternion.Euler (tRot), Time.deltaTime * 5f);

		float dist = Vector3.Distance (myTransform.localPosition, tPos);
		if (dist <= 0.5f) {
			state = targetState;
			myTransform.localPosition = tPos;
			myTransform.localEulerAngles = tRot;
			SetUpDiffs();
			SetMinMaxPositions();
		}
	}

	public void SwitchCamera()
	{
		// Calls are ignored while Starting or already Rotating.
		if (state == Constants.CameraState.kCameraBack) {
			state = Constants.CameraState.kCameraRotating;
			targetState = Constants.CameraState.kCameraTop;
		} else if (state == Constants.CameraState.kCameraTop) {
			state = Constants.CameraState.kCameraRotating;
			targetState = Constants.CameraState.kCameraBack;
		}
	}
	#endregion
	public void SetupForRagdoll (Transform trg)
	{
		ragdoll = trg;
		// A world-space offset, unlike the local offsets from SetUpDiffs, because the ragdoll may
		// sit in a different hierarchy.
		ragdollPosDiff = new Vector3 (transform.position.x - trg.position.x, transform.position.y - trg.position.y, transform.position.z - trg.position.z);
		isIndependent = true;
	}

	public void RotateEndCamera()
	{
		rotateEndCamera = true;
	}
}
