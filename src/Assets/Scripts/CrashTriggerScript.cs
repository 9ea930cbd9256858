using UnityEngine;

public class CrashTriggerScript : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider other)
	{
		if( !other.isTrigger )
		{
			Debug.Log ("Crash Trigger Fired");
			transform.parent.GetComponent<HelicopterControlScript>().triggerCrashImpact();
		}
	}
}
