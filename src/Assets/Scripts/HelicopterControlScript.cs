/*
 * Flies a helicopter body from calls made by other scripts: setThrottle, pitchYawRoll and
 * toggleEnginePower change propSpeed, yaw, pitch and roll, and FixedUpdate turns those into an
 * upward force, a turn and a fixed tilt while the engine is on. Update drives the prop visuals and
 * places a ground marker under the craft. damageTailRotor can start a crash that removes lift and
 * spins the body, and triggerCrashImpact then spawns an explosion once, freezes the camera rig and
 * offers a level reload.
 */
using UnityEngine;

public class HelicopterControlScript : MonoBehaviour {

	public AudioClip engineStart, engineStop, crash;
	public GameObject cargoChain;
	public GameObject groundPositionIndicator;
	public GameObject explosion;

	GameObject myCargoChain;
	GameObject myGroundPositionIndicator;
	
	bool engineOn = false;
	bool chainsDeployed = false;
	bool hovering = false;

	// movement variables
	float propSpeedStep = 100;
	float maxPropSpeed = 42000;
	/// <summary>
	/// Never assigned here, so it stays 0 and is the lower clamp for propSpeed.
	/// </summary>
	float minPropSpeed;
	/// <summary>
	/// mass * |g| / maxPropSpeed, so maxPropSpeed * hoverForceValue equals the weight: with mass
	/// 1000 and gravity -9.81 it is 9810 / 42000, about 0.2336, and the hover propSpeed is 9810.
	/// </summary>
	float hoverForceValue;
	float autoHoverFactor = 0.35f;
	float autoHoverPercentage=1.0f;
	
	float yawStep = 0.2f;
	float minYaw = -2f;
	float maxYaw = 2f;
	float yawZeroLerp = 0.1f;
	
	float maxRollAngle = 45f;
	float rollLerpFactor = 0.025f;
	float rollZeroLerp = 0.05f;
	
	float maxPitchAngle = 45f;
	float pitchLerpFactor = 0.025f;
	float pitchZeroLerp = 0.05f;
	
	Vector3 groundPosition = Vector3.zero;

	// health / repair variables
	float mainRotorHP = 100;
	bool mainRotorFunctional = true;
	float tailRotorHP = 100;
	bool tailRotorFunctional = true;

	// crash variables
	float maxCrashingYaw = -6;		  // how fast the helo will spin while crashing
	/// <summary>
	/// Starts at the yaw held when the tail rotor failed, then eases toward maxCrashingYaw.
	/// </summary>
	float crashingYaw;				  // actual fast it will spin when crashing
	float crashingYawLerpFactor = 0.25f;	  // how quick the helo starts to spin when crashing
	bool crashing = false;			  // true if the helo is blasting toward earth
	bool haveCrashed = false;
	
	float propSpeed;
	float previousPropSpeed;
	
	// returned from the flightmodel...
	float altitude;
	float yaw, roll, pitch;

	// Use this for initialization
	void Start () {
		hoverForceValue = transform.rigidbody.mass * Mathf.Abs(Physics.gravity.y) / maxPropSpeed;

		myGroundPositionIndicator = Instantiate(groundPositionIndicator, Vector3.zero, Quaternion.identity) as GameObject;
	}

	// Update is called once per frame
	void Update () {

		if (engineOn)
		{
			// Spin rate is passed as a fraction of maximum, 0 to 1 for the clamped propSpeed.
			transform.FindChild("Prop").GetComponent<PropScript>().setPropSpinRate(propSpeed / maxPropSpeed);
		}
		
		// Pitch and roll are normalised to -1..1 for the prop visuals.
		transform.FindChild("Prop").GetComponent<PropScript>().setPitchAndRoll(pitch / Mathf.Abs (maxPitchAngle), roll / Mathf.Abs(maxRollAngle));

		altitude = transform.position.y;

		RaycastHit hitInfo;
		float distanceFromGround;
		if( Physics.Raycast(transform.FindChild("LowerHardpoint").transform.position, -Vector3.up, out hitInfo) )
		{
			distanceFromGround = hitInfo.distance;

			myGroundPositionIndicator.transform.position = hitInfo.point;

			// Within 2 units of the ground the marker is hidden; if the ray hits nothing the
			// marker keeps its last position.
			if( distanceFromGround < 2.0f )
			{
				myGroundPositionIndicator.GetComponent<GroundPositionIndicatorScript>().hideIndicator();
			}
			else 
			{
				myGroundPositionIndicator.GetComponent<GroundPositionIndicatorScript>().showIndicator();
			}
		}
		
	}

	// when propellers are going
	void FixedUpdate() {
		// With the engine off none of this runs, so there is no lift, no turning and pitch and
		// roll are not applied.
		if( engineOn )
		{
			if( !crashing )	// no lift when propeller rotors are gone
			{
				// propSpeed is used directly as force along the body's up axis, so tilting sends
				// part of it sideways.
				transform.rigidbody.AddForce(transform.up * propSpeed, ForceMode.Force);
			}

			// StopAscending when hovering..
			if(hovering) {
				Vector3 velocity = transform.rigidbody.velocity;
				velocity.y = 0;
				// Removes 1% of the vertical velocity per physics step while hovering.
				transform.rigidbody.velocity = Vector3.Lerp(transform.rigidbody.velocity, velocity, 0.01f);
			}

			if( tailRotorFunctional )
			{
				transform.RotateAround(transform.position, transform.up, yaw);
			}
			else 
			{
				// Eases 25% per step, e.g. from a yaw of 2: 2 + (-6 - 2) * 0.25 = 0, then -1.5,
				// approaching -6 degrees per step.
				crashingYaw = Mathf.Lerp(crashingYaw, maxCrashingYaw, crashingYawLerpFactor);
				transform.RotateAround(transform.position, transform.up, crashingYaw);
			}
			
			Vector3 eulerAngles;
			if( !crashing ) 
			{
				eulerAngles = transform.rotation.eulerAngles;
				// Roll and pitch are set as absolute angles each step, not added, so the tilt
				// always matches the current values.
				eulerAngles.z = roll;
				eulerAngles.x = pitch;
				transform.rotation = Quaternion.Euler(eulerAngles);
			}
			else 
			{
				eulerAngles = transform.rotation.eulerAngles;
				// While crashing each angle is scaled by a random 0.8 to 1.2 every step, making
				// the body shake.
				eulerAngles.z = roll * Random.Range(0.8f, 1.2f);
				eulerAngles.x = pitch * Random.Range(0.8f, 1.2f);
				transform.rotation = Quaternion.Euler(eulerAngles);
			}
		}

	}

	// debug purpoases only
	void OnGUI() {
		GUI.contentColor = Color.yellow;
		GUILayout.BeginArea(new Rect(10, 10, 512, 512));
		GUILayout.Label("Engines Power: "+ engineOn + " | Hovering: " + hovering);
		GUILayout.Label("Vel= "+ transform.rigidbody.velocity.ToString());
		// delta is the change made by the last setThrottle call.
		GUILayout.Label("Prop=" + propSpeed + " (delta="+(propSpeed - previousPropSpeed)+")");
		GUILayout.Label ("Alt=" + altitude);
		GUILayout.Label ("Ptch=" + pitch);
		GUILayout.Label ("Yaw=" + yaw);
		GUILayout.Label ("Roll=" + roll);
		GUILayout.EndArea();

		if(haveCrashed) 
		{
			GUI.contentColor = Color.green;
			if(GUI.Button(new Rect(Screen.width/2-128, Screen.height/2-32, 256, 64), "YOU CRASHED! TRY AGAIN?")) {
				Application.LoadLevel(Application.loadedLevel); 
			}
		}

	}

	public bool isEngineOn()
	{
		return engineOn;
	}

	// returns true if this heli is crashing
	public bool isCrashing()
	{
		return crashing;
	}

	public void damageTailRotor(float percentDamage)
	{
		if( tailRotorFunctional )
		{
			// Damage only counts while the rotor works; e.g. from 100, hits of 60 leave 40 and
			// then -20, which starts the crash.
			tailRotorHP -= percentDamage;

			if( tailRotorHP <= 0 )
			{
				tailRotorFunctional = false;
				crashingYaw = yaw;
				crashing = true;

			}
		}

	}

	public void triggerCrashImpact()
	{
		// Impacts before a crash are ignored, and haveCrashed makes the explosion and camera
		// freeze happen once.
		if (crashing && !haveCrashed )
		{
			haveCrashed = true;


			Debug.Log ("****CRASH IMPACT****");

			Instantiate(explosion, transform.position, Quaternion.identity);
			// Expects the main camera's parent to carry a CameraRigScript.
			Camera.main.transform.parent.GetComponent<CameraRigScript>().freezeCamera();
		}


	}

	public void deployCargoChains()
	{
		// Only one chain is ever spawned; it is attached to the LowerHardpoint rigidbody.
		if(!chainsDeployed) {
			chainsDeployed = true;
			
			Debug.Log ("Attaching Chains for cargo...");
			myCargoChain = Instantiate(cargoChain, transform.FindChild("LowerHardpoint").transform.position, Quaternion.identity) as GameObject;
			myCargoChain.GetComponent<ChainScript>().attachChain(transform.FindChild("LowerHardpoint").rigidbody);
		}
	}

	public void detachCargo() 
	{
		if(chainsDeployed) 
		{
			Debug.Log ("Triggering cargo drop..");
			myCargoChain.GetComponent<ChainScript>().detachCargo(null);
		}
	}


	// increase or decrease currentPropSPeed, which is the amount of force applied to the body
	public void setThrottle(float throttleChange)
	{
		// Kept so the hover check below can tell whether this call changed propSpeed.
		previousPropSpeed = propSpeed;

		propSpeed += propSpeedStep * throttleChange;

		if (throttleChange>0) // more throttle! spin up the props!
		{
			if(!engineOn) 
			{
				// Throttling up from off starts the props without the engine start sound played by
				// toggleEnginePower.
				engineOn = true;
				transform.FindChild("Prop").GetComponent<PropScript>().startUpProps();
			}
		}
		else if (throttleChange<0) // less throttle! slow down the props!
		{
			if (engineOn && propSpeed <= 0 ) 
			{
				engineOn = false;
				transform.FindChild("Prop").GetComponent<PropScript>().shutDownProps();
			}
		}
		else if (propSpeed == maxPropSpeed) 
		{
			// At max with no input this drops to 41999, so hovering stays false on this call but
			// the next zero-input call can enter it.
			propSpeed --; 	// move us out of max propSpeed to make it easier to pass the hover point
		}

		// clamp that shit!
		propSpeed = Mathf.Clamp(propSpeed, minPropSpeed, maxPropSpeed);

		// set a flag if we're auto-matically hovering
		if( propSpeed == previousPropSpeed && propSpeed != minPropSpeed && propSpeed != maxPropSpeed) 
		{
			hovering = true;
		}
		else 
		{
			hovering = false;
		}

		// if we're hovering then auto-adjust to NOT gain height
		if (hovering) 
		{
			hoverForceValue = transform.rigidbody.mass * Mathf.Abs(Physics.gravity.y) / maxPropSpeed;
			// Moves 35% toward the hover value, e.g. from 5000 with a hover value of 9810: 5000 +
			// (9810 - 5000) * 0.35 = 6683.5.
			propSpeed = Mathf.Lerp(propSpeed, maxPropSpeed * hoverForceValue * autoHoverPercentage, autoHoverFactor);
		}


	}

	public void autoHover() {

		// Sets the hover value at once, using hoverForceValue from Start or the last hovering
		// setThrottle call.
		propSpeed = maxPropSpeed * hoverForceValue * autoHoverPercentage;

	}

	// simple on/off toggle
	public void toggleEnginePower()
	{
		engineOn = !engineOn;

		if(engineOn) 
		{
			gameObject.GetComponent<AudioSource>().clip = engineStart;
			gameObject.GetComponent<AudioSource>().Play();
			transform.FindChild("Prop").GetComponent<PropScript>().startUpProps();
		}
		else 
		{
			gameObject.GetComponent<AudioSource>().clip = engineStop;
			gameObject.GetComponent<AudioSource>().Play();
			transform.FindChild("Prop").GetComponent<PropScript>().shutDownProps();
			// Switching off also zeroes propSpeed, so the next start begins with no lift.
			propSpeed = 0;
		}
	}

	// change pitch yaw and roll
	public void pitchYawRoll(float pitchChange, float yawChange, float rollChange)
	{
		if(pitchChange>0) {
			// Pitch eases 2.5% per call toward plus or minus 45 by the sign of the input; only the
			// sign matters, not its size.
			pitch = Mathf.Lerp(pitch, maxPitchAngle, pitchLerpFactor);
		}
		else if (pitchChange<0) {
			pitch = Mathf.Lerp(pitch, -maxPitchAngle, pitchLerpFactor);
		}
		else {
			pitch = Mathf.Lerp(pitch, 0, pitchZeroLerp);
		}
		
		if (yawChange<0) {
			// Yaw changes by a fixed 0.2 per call and is clamped to plus or minus 2 below; with no
			// input it eases 10% back toward 0.
			yaw -= yawStep;
		}
		else if (yawChange>0) {
			yaw += yawStep;
		}
		else {
			yaw = Mathf.Lerp (yaw, 0, yawZeroLerp); // need to lerp back to 0
		}
		
		if (rollChange<0) {
			// A negative input rolls toward +45, with the ease scaled by input size: from 0 with
			// -1, 0 + 45 * 0.025 = 1.125.
			roll = Mathf.Lerp (roll, maxRollAngle, rollLerpFactor * Mathf.Abs (rollChange));
		}
		else if (rollChange>0){
			roll = Mathf.Lerp (roll, -maxRollAngle, rollLerpFactor *  Mathf.Abs (rollChange));
		}
		else{
			roll = Mathf.Lerp (roll, 0, rollZeroLerp);
		}
		
		pitch = Mathf.Clamp(pitch, -maxPitchAngle, maxPitchAngle);
		yaw = Mathf.Clamp(yaw, minYaw, maxYaw);
		roll = Mathf.Clamp(roll, -maxRollAngle, maxRollAngle);
	}

}
