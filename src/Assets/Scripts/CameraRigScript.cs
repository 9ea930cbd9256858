/*
 * Keeps a camera rig on a chase target and lets the mouse choose how it turns. Update reads the
 * mouse buttons and R to set a mode, and LateUpdate, which runs after every Update, then moves and
 * rotates the rig for that mode. freezeCamera stops all rig movement.
 */
using UnityEngine;

public class CameraRigScript : MonoBehaviour {
	public GameObject chaseTarget;
	public enum eCameraMode {MANUAL, AUTOMATIC, NOROTATION, FROZEN, OTHER};
	/// <summary>
	/// Only MANUAL, AUTOMATIC and NOROTATION move the rig in LateUpdate; FROZEN and OTHER leave it
	/// where it is.
	/// </summary>
	eCameraMode currentCameraMode = eCameraMode.AUTOMATIC;

	/// <summary>
	/// At 1 the Slerp in LateUpdate returns the target position itself, so the rig snaps onto the
	/// target every frame.
	/// </summary>
	float positionLerpFactor = 1f;

	float mouseSpeedX = 10;
	float mouseSpeedY = 10;
	float rotationLerpFactor = 0.1f;
	readonly float automaticRotationLerpFactor = 0.1f;
	readonly float manualRotationLerpFactor = 0.8f;

	readonly float manualToAutomaticLerpFactor = 0.005f;
	readonly float manualToAutomaticLerpRecoveryFactor = 0.01f;

	private float cameraModeSwitchCounter = 0.0f;
	private bool switchBackOnRightMouseRelease = false;
	private float cameraModeSwitchDeadZone = 0.001f;
	private float cameraModeSwitchTime = 0.5f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if(Input.GetMouseButtonDown(2))
		{
			if(currentCameraMode==eCameraMode.OTHER)
			{
				currentCameraMode = eCameraMode.MANUAL;
			}
			else
			{
				currentCameraMode = eCameraMode.OTHER;
			}
		}
		if (Input.GetMouseButtonDown(1))
		{
			currentCameraMode = eCameraMode.MANUAL;
		}

		if (Input.GetMouseButton(1))
		{
			if(Mathf.Abs(Input.GetAxis("Mouse X")) > cameraModeSwitchDeadZone || Mathf.Abs (Input.GetAxis("Mouse Y")) > cameraModeSwitchDeadZone)
			{
				switchBackOnRightMouseRelease=false;
				// Mouse motion past the dead zone while the right button is held restarts a 0.5
				// second window; the counter only runs down while the button is up.
				cameraModeSwitchCounter = cameraModeSwitchTime;
			}
		}
		else
		{
			cameraModeSwitchCounter -= Time.deltaTime;

			if(cameraModeSwitchCounter<=0)
			{
				// On the release frame this branch runs before the release check, so a drag within
				// the last 0.5 s leaves the flag false and selects NOROTATION, while a still click
				// selects AUTOMATIC.
				switchBackOnRightMouseRelease = true;
			}
		}

		if (Input.GetMouseButtonUp(1))
		{
			if(switchBackOnRightMouseRelease) {
				currentCameraMode = eCameraMode.AUTOMATIC;
				// Starting from a tiny factor makes the swing back gradual; LateUpdate raises it
				// toward 0.1 again.
				rotationLerpFactor = manualToAutomaticLerpFactor;
			}
			else
			{
				currentCameraMode = eCameraMode.NOROTATION;
			}
		}

		if(Input.GetKeyUp(KeyCode.R)) {
			currentCameraMode = eCameraMode.AUTOMATIC;
			rotationLerpFactor = manualToAutomaticLerpFactor;
		}

	}
	
	void LateUpdate() {
		Vector3 mouseOffsetPosition;
		Vector3 eulerAngles;
		
		if(currentCameraMode == eCameraMode.MANUAL) {
			transform.position = Vector3.Slerp(transform.position, chaseTarget.transform.position, positionLerpFactor);
			
			if( Input.GetAxis("Mouse X") != 0 || Input.GetAxis("Mouse Y") != 0) {
				mouseOffsetPosition = Vector3.zero;
				// Vertical mouse motion turns about x (inverted) and horizontal about y, added to
				// the current angles with roll forced to 0.
				mouseOffsetPosition.x = -Input.GetAxis("Mouse Y")* mouseSpeedY;
				mouseOffsetPosition.y = Input.GetAxis("Mouse X")* mouseSpeedX;
				mouseOffsetPosition.z = 0;
				
				eulerAngles = transform.rotation.eulerAngles;
				
				mouseOffsetPosition.x += eulerAngles.x;
				mouseOffsetPosition.y += eulerAngles.y;
				mouseOffsetPosition.z = 0;
				
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(mouseOffsetPosition), manualRotationLerpFactor);
			}

		} else if (currentCameraMode == eCameraMode.AUTOMATIC) {
			// Eases 1% of the way per frame, e.g. 0.005 + (0.1 - 0.005) * 0.01 = 0.00595 on the
			// first frame after a switch.
			rotationLerpFactor = Mathf.Lerp(rotationLerpFactor, automaticRotationLerpFactor, manualToAutomaticLerpRecoveryFactor);
			transform.position = Vector3.Slerp(transform.position, chaseTarget.transform.position, positionLerpFactor);

			eulerAngles = chaseTarget.transform.rotation.eulerAngles;
			// Only the target's heading is followed; its pitch and roll are ignored.
			eulerAngles.x = 0;
			eulerAngles.z = 0;

			if( !chaseTarget.GetComponent<HelicopterControlScript>().isCrashing() )
			{
				transform.rotation = Quaternion.Slerp(transform.rotation, Quaternion.Euler(eulerAngles), rotationLerpFactor);
			}
		} else if (currentCameraMode == eCameraMode.NOROTATION) {
			transform.position = Vector3.Slerp(transform.position, chaseTarget.transform.position, positionLerpFactor);
		}

	}

	public void freezeCamera()
	{
		// Update still reads input, so a right or middle click moves the rig out of FROZEN.
		currentCameraMode = eCameraMode.FROZEN;
	}

}
