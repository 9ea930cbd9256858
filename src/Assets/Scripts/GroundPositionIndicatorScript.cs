using UnityEngine;

public class GroundPositionIndicatorScript : MonoBehaviour {

	float rotationAnglePerFrame = 3f;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(new Vector3(0, rotationAnglePerFrame, 0));
	}

	public void hideIndicator() {
		transform.FindChild("IndicatorMesh").renderer.enabled = false;
	}

	public void showIndicator() {
		transform.FindChild("IndicatorMesh").renderer.enabled = true;
	}
}
