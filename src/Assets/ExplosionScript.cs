using UnityEngine;

public class ExplosionScript : MonoBehaviour {
	Vector3 maxScale = new Vector3(15, 15, 15);
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.localScale = Vector3.Lerp(transform.localScale, maxScale, 0.02f);

		if( !audio.isPlaying )
			Destroy(gameObject);
	}
}
