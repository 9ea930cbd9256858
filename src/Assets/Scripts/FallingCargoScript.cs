/*
 * Disables the child GrabArea's sphere collider and colors it red for 2 seconds after dropCargo,
 * then Update re-enables it and colors it white.
 */
using UnityEngine;

public class FallingCargoScript : MonoBehaviour {

	Transform grabArea;
	float pickupCooldownTime = 2 ;
	float pickupCooldownCounter = 0;

	void Awake() {
		grabArea = transform.FindChild("GrabArea");
	}
	
	// Update is called once per frame
	void Update () {
		pickupCooldownCounter -= Time.deltaTime;

		if(pickupCooldownCounter <= 0)
		{
			// Clamping at zero keeps the counter from running ever more negative while idle.
			pickupCooldownCounter = 0;
			grabArea.GetComponent<SphereCollider>().enabled = true;
			grabArea.renderer.material.color = Color.white;
		}
	}

	public void dropCargo() {
		pickupCooldownCounter = pickupCooldownTime;
		grabArea.GetComponent<SphereCollider>().enabled = false;
		grabArea.renderer.material.color = Color.red; 
	}
}
