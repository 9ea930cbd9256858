using UnityEngine;

public class MainRotorDamageScript : MonoBehaviour
{
	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
	}
	
	/// <summary>
	/// Trigger colliders are ignored; Stay repeats the log every physics step during contact.
	/// </summary>
	void OnTriggerEnter(Collider other)
	{
		if(!other.isTrigger)
		{
			Debug.Log("Main Rotor Damage!");
		}
		
	}
	
	void OnTriggerStay(Collider other)
	{
		if(!other.isTrigger)
		{
			Debug.Log("Main Rotor Damage!");
		}
		
	}
}
