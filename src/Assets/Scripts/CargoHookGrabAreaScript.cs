using UnityEngine;

public class CargoHookGrabAreaScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("CargoTrigger"))
		{
			Debug.Log("Hook touching Cargo!");
			// attach cargo if we don't have any already!
			if( transform.parent.gameObject.GetComponent<ChainScript>().attachCargo(null) )
			{
				// Only removes the pickup (the trigger's parent) when the chain accepted it, so
				// touching a crate while carrying one leaves it in place.
				Destroy(other.transform.parent.gameObject);
			}

		}
		
	}
}
