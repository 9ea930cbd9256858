using UnityEngine;

public class LandingHelperScript : MonoBehaviour {

	public GameObject targetToFollow;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		transform.position = targetToFollow.transform.position;
	}
}
