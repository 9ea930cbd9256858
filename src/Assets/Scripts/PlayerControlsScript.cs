using UnityEngine;

public class PlayerControlsScript : MonoBehaviour
{
	/// <summary>
	/// Resolved once in Start by the "Helicopter" tag and reused every frame.
	/// </summary>
	private GameObject helicopter;
	
	// Values to hold axes changes (i.e. keypress or controller manipulation)
	private float pitchChange;
	private float yawChange;
	private float rollChange;
	private float throttleChange;

	void Start ()
	{
		// Store a reference to Helicopter
		helicopter = GameObject.FindGameObjectWithTag("Helicopter");
		
		if(!helicopter)
		{
			Debug.LogError("Error:: PlayerControl cannot find Helicopter!");
		}
	}

	void Update ()
	{
		// Quit the game
		if(Input.GetKeyDown (KeyCode.Escape))
		{
			Application.Quit ();
		}
		
		
		// Helicopter Test Scene - Cargo Chains
		if(Input.GetKeyDown (KeyCode.C))
		{
			helicopter.GetComponent<HelicopterControlScript>().deployCargoChains();
		}
		
		// Helicopter Test Scene - Detach Cargo from chains
		if(Input.GetKeyDown (KeyCode.D))
		{
			helicopter.GetComponent<HelicopterControlScript>().detachCargo();
		}


		
		// Internal Engine Throttle
		throttleChange = Input.GetAxis("Throttle");
		// Sent every frame, so an idle axis still pushes a throttle of 0.
		helicopter.GetComponent<HelicopterControlScript>().setThrottle(throttleChange);
		
		
		// GetKey, not GetKeyDown: auto-hover and tail damage repeat every frame the key is held.
		if(Input.GetKey (KeyCode.T))
		{
			helicopter.GetComponent<HelicopterControlScript>().autoHover();
		}
		
		if(Input.GetKey (KeyCode.Alpha1))
		{
			// Applies 100 damage per frame while 1 is held.
			helicopter.GetComponent<HelicopterControlScript>().damageTailRotor(100f);
		}
		
		// Start/Stop Engines (Power)
		if(Input.GetKeyDown (KeyCode.P))
		{
			// GetKeyDown so a single press toggles power once.
			helicopter.GetComponent<HelicopterControlScript>().toggleEnginePower();
		}
		
		
		
		// BEGIN HELICOPTER FLIGHT CONTROL SECTION!
		
		// Pitch, Yaw, Roll manipulation
		pitchChange = Input.GetAxis("Pitch");
		yawChange = Input.GetAxis("Yaw");
		rollChange = Input.GetAxis("Roll");

		// All three axes are sent together every frame, zeros included.
		helicopter.GetComponent<HelicopterControlScript>().pitchYawRoll(pitchChange, yawChange, rollChange);
		

		// DEBUG
		Debug.Log ("t=" + throttleChange + ", p=" + pitchChange + ", y=" + yawChange + ", r=" + rollChange);
		

	} // END OF Update()

} // END OF CLASS
