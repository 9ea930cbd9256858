/*
 * Counts objects tagged Cargo that enter this trigger, destroying each one, and once two have
 * arrived plays a sound and shows a button that reloads the level.
 */
using UnityEngine;

public class CargoDropPointScript : MonoBehaviour {

	bool win = false;
	int cargoDropsRemaining = 2;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	// When collision occurs...
	void OnTriggerEnter(Collider other)
	{
		if(other.CompareTag("Cargo"))
		{
			Debug.Log("Cargo dropped in Cargo Drop!");
			cargoDropsRemaining--;

			// Only the drop that brings the count to exactly zero plays the sound and sets the
			// win.
			if( cargoDropsRemaining == 0)
			{
				gameObject.audio.Play();
				win = true;
			}

			Destroy(other.gameObject);
		}
	}

	void OnGUI()
	{
		if(win) 
		{
			GUI.contentColor = Color.green;

			if(GUI.Button(new Rect(Screen.width/2-128, Screen.height/2-32, 256, 64), "YOU WIN! TRY AGAIN?")) {
				Application.LoadLevel(Application.loadedLevel); 
			}
		}
		else
		{
			GUI.contentColor = Color.white;
			GUI.Label(new Rect(16, 128, 512, 128), "Need to make "+cargoDropsRemaining+" more Cargo drops");
		}

	}
}
