using UnityEngine;

public class TailRotorDamageScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	void OnTriggerEnter(Collider other)
	{
		// Trigger colliders are ignored; Stay repeats the log every physics step during contact.
		if(!other.isTrigger)
		{
			Debug.Log("Tail Rotor Damage!");
		}
		
	}
	
	void OnTriggerStay(Collider other)
	{
		if(!other.isTrigger)
		{
			Debug.Log("Tail Rotor Damage!");
		}
		
	}
}
