/*
 * Colors this pad white while a collider whose parent is tagged Helicopter is inside it and gray
 * otherwise, and sets a win when that helicopter stays inside with its engine off. The win shows a
 * button that reloads the level.
 */
using UnityEngine;

public class DestinationScript : MonoBehaviour {

	bool win = false;

	// Use this for initialization
	void Start () {
		gameObject.renderer.material.color = Color.gray;
	}
	
	// Update is called once per frame
	void Update () {
	
	}
	
	void OnTriggerEnter(Collider other)
	{
		if (other.transform.parent.CompareTag("Helicopter"))
		{
			gameObject.renderer.material.color = Color.white;
		}
	}
	
	void OnTriggerExit(Collider other)
	{
		if (other.transform.parent.CompareTag("Helicopter"))
		{
			gameObject.renderer.material.color = Color.gray;
		}
	}

	void OnTriggerStay(Collider other)
	{
		if (other.transform.parent.CompareTag("Helicopter"))
		{
			gameObject.renderer.material.color = Color.white;

			// Landing alone does not win; the engine must also be switched off while still inside.
			if( !other.transform.parent.GetComponent<HelicopterControlScript>().isEngineOn() )
			{
				win = true;
			}
		}		
	}

	void OnGUI() {
		if(win) 
		{
			GUI.contentColor = Color.green;

			if(GUI.Button(new Rect(Screen.width/2-128, Screen.height/2-32, 256, 64), "YOU WIN! TRY AGAIN?")) {
				Application.LoadLevel(Application.loadedLevel); 
			}
		}
	}
}
