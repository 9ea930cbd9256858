/*
 * Lets a hook chain carry one crate at a time. attachCargo spawns an attachedCrate copy hinged to
 * the Hook child. detachCargo later finds that copy by its AttachedCargo tag and hinge link and
 * swaps it for a falling copy. attachChain separately hinges the TopLink child to a given
 * rigidbody.
 */
using UnityEngine;

public class ChainScript : MonoBehaviour {

	public GameObject attachedCrate;		// gets attached to the hook
	public GameObject fallingCrate;			// replaces the attached crate when it is dropped

	/// <summary>
	/// Set only by a successful attachCargo, and cleared only when detachCargo finds and replaces
	/// the hooked crate, so a second attach is refused until then.
	/// </summary>
	bool haveCargoAttached = false;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// attach to the helicopter...
	public void attachChain(Rigidbody attachmentPoint)
	{
		Transform topLink = transform.FindChild ("TopLink");

		topLink.rigidbody.hingeJoint.connectedBody = attachmentPoint;
	}

	// attach chain to crate
	public bool attachCargo(GameObject cargo)
	{
		bool bRetVal = false;

		if( !haveCargoAttached )
		{
			Transform hook = transform.FindChild("Hook");
			Transform grabArea = transform.FindChild("CargoGrabArea");

			// The crate is placed at the grab area but turned like the hook, then hinged to the
			// hook's rigidbody; detachCargo relies on that hinge link to recognise it.
			GameObject ourcratey = Instantiate(attachedCrate, grabArea.position, hook.rotation) as GameObject;
			ourcratey.transform.rigidbody.hingeJoint.connectedBody = hook.rigidbody;
			haveCargoAttached = true;

			bRetVal = true;
		}

		return bRetVal;
	}

	// detach chain to crate
	public void detachCargo(GameObject replacement)
	{
		Debug.Log("DetachCrate()");
		if( haveCargoAttached )
		{
			Debug.Log("haveCargoAttached == true");
			GameObject cargoToRelease = null;

			Transform hook = transform.FindChild("Hook");

			GameObject[] attachedCrates = GameObject.FindGameObjectsWithTag("AttachedCargo");
			Debug.Log("Found "+attachedCrates.Length+" AttachedCargo objects!");

			foreach (GameObject crate in attachedCrates)
			{
				// Matching on the hinge's connected body picks the crate hanging from this hook
				// even when other AttachedCargo crates exist.
				if( crate.transform.rigidbody.hingeJoint.connectedBody == hook.rigidbody)
				{
					Debug.Log ("Found cargo connected to hook!");
					crate.transform.rigidbody.hingeJoint.connectedBody = null;
					cargoToRelease = crate;

					break;
				}
			}

			if(cargoToRelease)
			{
				GameObject ourcratey = Instantiate(fallingCrate, cargoToRelease.transform.position, cargoToRelease.transform.rotation) as GameObject;
				// Copying both velocities keeps the drop continuous instead of starting the crate
				// from rest.
				ourcratey.rigidbody.velocity = cargoToRelease.rigidbody.velocity;
				ourcratey.rigidbody.angularVelocity = cargoToRelease.rigidbody.angularVelocity;

				ourcratey.GetComponent<FallingCargoScript>().dropCargo();

				// kill OG crate!
				Destroy(cargoToRelease);
				haveCargoAttached = false;
			}
			else
			{
				Debug.LogError ("No attached cargo found, but haveCargoAttached is true!");
			}
		}
		else
		{
			Debug.Log ("No cargo to detach!");
		}


	}
}
