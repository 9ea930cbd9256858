using UnityEngine;

/// <summary>
/// spinUp and spinDown are never both true; propRotation is degrees per frame applied to the
/// spinner and tail rotor.
/// </summary>
public class PropScript : MonoBehaviour
{
	// Minimum spin rate of the props
	private float minSpinRate = 0.4f;
	
	// Current prop rotation speed
	private float propRotation;
	
	// True while spinning up or spinning down respectively
	private bool spinUp;
	private bool spinDown;
	
	// This will become true when the props reach a rotation speed safe for flight
	private bool propsReadyForFlight;
	
	// Delta change values for spin down and up
	private float spinDownDecay = 0.99f;
	private float spinUpGrowth = 1.05f;
	
	// Once we reach this target spin rate we shut down the props and reset the boolean
	private float spinDownTarget = 0.1f;
	
	// Once we reach this value while spinning up we set propsReadyForFlight = true;
	private float spinUpTarget = 30f;
	
	/// <summary>
	/// Inputs of ±1 to setPitchAndRoll map to ±5 degrees, closing 10% of the remaining gap per
	/// call.
	/// </summary>
	private float maxPropPitchAngle = 5f;
	private float maxPropRollAngle = 5f;
	
	// The lerp factor used to control how rapidly the props initially align with their 'base' attitude
	private float propRotationLerpFactor = 0.1f;



	void Start()
	{
		// Starts silent; volume only rises through the spin-up growth factor.
		gameObject.audio.volume = 0;
	}


	void Update()
	{
		if(spinUp)
		{
			// Growth is multiplicative: from 0.05, 1.05 per frame reaches 30 after about 132
			// frames.
			propRotation *= spinUpGrowth;
			gameObject.audio.volume *= spinUpGrowth;
			
			gameObject.audio.volume = Mathf.Clamp(gameObject.audio.volume, 0f, 1f);
			
			if(propRotation >= spinUpTarget)
			{
				propRotation = spinUpTarget;
				propsReadyForFlight = true;
				spinUp = false;
			}
		
		}
		else if(spinDown)
		{
			// From 30, decaying by 0.99 per frame takes about 568 frames to reach 0.1.
			propRotation *= spinDownDecay;
			gameObject.audio.volume *= spinDownDecay;
			
			gameObject.audio.volume = Mathf.Clamp(gameObject.audio.volume, 0f, 1f);
			
			if(propRotation <= spinDownTarget)
			{
				// Snapping to exactly 0 is what startUpProps tests before re-seeding.
				propRotation = 0;
				propsReadyForFlight = false;
				spinDown = false;
				
				// Stop the sound because the spin down is complete
				gameObject.audio.volume = 0f;
				gameObject.audio.Stop();
			}
			
		}
		
		
		
		// ROTATORS HAVE THIS SECTION IN THEIR UPDATE
		
		// Rotate the BladeSpinner
		transform.FindChild("MainRotor/Spinner").Rotate(new Vector3(0, propRotation, 0));
		
		// Rotate the TailRotor
		transform.FindChild("TailRotor").Rotate(new Vector3(0, propRotation, 0));


	} // END OF Update()

	public void setPropSpinRate(float spinRate)
	{
		// Ignored until spin-up completes; the flag stays true throughout spin-down.
		if(propsReadyForFlight)
		{
			
			// Set a min for the spin rate
			if(spinRate < minSpinRate)
			{
				spinRate = minSpinRate;
			}
			
			// With the 0.4 floor, pitch never drops below 0.9.
			gameObject.audio.pitch = 0.5f + spinRate;
			
			
			if(spinRate < 0.8f)
			{
				// For example, 0.4 gives 24 degrees per frame; from 0.8 up, a random 40–80
				// multiplier varies each call.
				propRotation = 60 * spinRate;
			}
			else
			{
				propRotation = Random.Range(40f, 80f) * spinRate;
			}
		}

	}

	// Sets the Pitch and Roll of the prop manually
	public void setPitchAndRoll(float pitchAmount, float rollAmount)
	{
		// Max of +/- 5 degrees in pitch & roll
		transform.FindChild("MainRotor").transform.localRotation = Quaternion.Slerp(transform.FindChild("MainRotor").transform.localRotation, Quaternion.Euler(new Vector3(pitchAmount * maxPropPitchAngle, 0, rollAmount * maxPropRollAngle)), propRotationLerpFactor);
	}
	
	// Start Props Spinning
	public void startUpProps()
	{
		if(propRotation == 0)
		{
			// Zero would stay zero under multiplication, so spin-up needs a seed.
			propRotation = 0.05f;
		}
		
		// Turn on the rotor sounds
		if(!gameObject.audio.isPlaying)
		{
			gameObject.audio.Play();
			// Volume likewise needs a nonzero seed to grow.
			gameObject.audio.volume = 0.01f;
		}
		
		spinUp = true;
		spinDown = false;
		
	}
	
	// Shut Down Props
	public void shutDownProps()
	{
		spinUp = false;
		spinDown = true;
		
	}
	
} // END OF CLASS
