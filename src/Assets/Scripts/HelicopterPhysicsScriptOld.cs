/*
 * Flies a rigidbody helicopter from input axes. Update turns the Vertical2 axis into a 0 to 1
 * rotorVelocity throttle, spins the rotor models and derives tailRotorVelocity. FixedUpdate then
 * turns these values into lift and torque, and pulls the body level around its heading. OnGUI
 * prints the state for debugging.
 */
using UnityEngine;

public class HelicopterPhysicsScriptOld : MonoBehaviour {

	public GameObject mainRotor, tailRotor;
	float rotorVelocity;
	float mainRotorRotation;
	float tailRotorVelocity;
	float tailRotorRotation;
	float altitude;
	float maxRotorForce = 22241.107f;
	float maxRotorVelocity = 7200;
	float maxTailRotorForce = 15000;
	float maxTailRotorVelocity = 2200;
	float forwardRotorTorqueMultiplier=0.25f;
	float sidewaysRotorTorqueMultiplier=-0.2f;
	bool mainRotorActive = true;
	bool tailRotorActive = true;
	float autoLevelFactor = 0.25f;
	
	
	// Use this for initialization
	void Start () {

	}
	
	// Update is called once per frame
	void Update () {

		if (mainRotorActive)
		{
			mainRotor.transform.rotation = transform.rotation * Quaternion.Euler(0, mainRotorRotation, 0);
		}
		if (tailRotorActive)
		{
			tailRotor.transform.rotation = transform.rotation * Quaternion.Euler(tailRotorRotation, 0, 0);	
		}
		
		mainRotorRotation += maxRotorVelocity * rotorVelocity * Time.deltaTime;
		tailRotorRotation += maxTailRotorVelocity * rotorVelocity * Time.deltaTime;
		
		// This is the throttle at which lift equals weight: a 1000 kg body gives 1000 * 9.81 /
		// 22241.107, about 0.44.
		float hoverForceValue = rigidbody.mass * Mathf.Abs(Physics.gravity.y) / maxRotorForce;
		// More throttle asks for more anti-torque: at rotorVelocity 0.5 this is about 0.74.
		float appliedTailRotorForce = maxRotorForce * rotorVelocity / maxTailRotorForce;
		
		if (Input.GetAxis("Vertical2")!=0 )
		{
			rotorVelocity+=Input.GetAxis("Vertical2") * 0.001f;
		}
		else {
			// With no throttle input, rotorVelocity eases toward hover. The factor is deltaTime
			// squared times 5, about 0.0014 at 60 fps, so the drift is slow.
			rotorVelocity = Mathf.Lerp(rotorVelocity, hoverForceValue, Time.deltaTime * Time.deltaTime * 5.0f);
		}
		tailRotorVelocity = appliedTailRotorForce - Input.GetAxis("Horizontal2");
		rotorVelocity = Mathf.Clamp(rotorVelocity, 0, 1);
		altitude = transform.position.y;
	}
	
	// needed for physics
	void FixedUpdate() {
		
		Vector3 appliedTotalForce = Vector3.zero;
		
		// calculate the amount of forward or sideway movement - only apply if our rotor is within 45 degrees of vertical
		Vector3 sidewaysForce = new Vector3(Input.GetAxis("Vertical") * forwardRotorTorqueMultiplier, 1f, Input.GetAxis("Horizontal") * sidewaysRotorTorqueMultiplier);
		// Past 45 degrees of tilt the whole sidewaysForce torque is dropped, its main rotor y part
		// included; lift is still added below.
		if( Vector3.Angle(Vector3.up, transform.up) > 45 )
		{
			sidewaysForce = Vector3.zero;
		}
		
		// apply sidewaysForce and aerial lift if the rotor's spinning
		if (mainRotorActive)
		{
			appliedTotalForce += sidewaysForce * maxRotorForce * rotorVelocity;
			rigidbody.AddRelativeForce(transform.up * maxRotorForce * rotorVelocity);
		}
		
		// auto level the mofo! don't worry about yaw (rotation-y?)...
		Vector3 zeroedYRot = Vector3.zero;
		zeroedYRot.y = transform.rotation.eulerAngles.y;
		// Blending 25% per physics step toward a rotation with the same heading and no pitch or
		// roll levels the body.
		transform.rotation = Quaternion.Lerp (transform.rotation, Quaternion.Euler ( zeroedYRot ), autoLevelFactor);
		
		// counteract rotor torque...
		if (tailRotorActive)
		{
			// tailRotorVelocity is maxRotorForce * rotorVelocity / maxTailRotorForce minus
			// Horizontal2. So this cancels the main rotor y torque and leaves maxTailRotorForce *
			// Horizontal2 as the net yaw.
			appliedTotalForce -= Vector3.up * maxTailRotorForce * tailRotorVelocity;
		}

		rigidbody.AddRelativeTorque(appliedTotalForce);
	}
	
	// useful for debugging...
	void OnGUI() {
		
		GUI.contentColor = Color.yellow;
		
		GUI.Label (new Rect (8,8,512,128), "mRotor:" + mainRotorActive + ", vel=" + rotorVelocity );
		GUI.Label (new Rect (8,24,512,128), "tRotor:" + tailRotorActive + ", vel=" + tailRotorVelocity );
		GUI.Label (new Rect (8,40,512,128), "Alt:" + altitude);
		
		GUI.Label(new Rect(8,64,512,128), "Pitch:" + Input.GetAxis("Vertical") + " | Yaw:" + Input.GetAxis ("Horizontal2") + " | Roll:" + Input.GetAxis("Horizontal"));
		
	}
	
}
