using UnityEngine;

public class ThrowawayAttachTest : MonoBehaviour {
	
	// The line to instantiate
	public GameObject chainTest;

	// Use this for initialization
	void Start ()
	{
	}
	
	// Update is called once per frame
	void Update ()
	{
		if(Input.GetKeyDown (KeyCode.C))
		{
			// Needs a child named AttachmentPoint with a Rigidbody; every C press spawns another
			// chain.
			Transform attachPos = transform.FindChild("AttachmentPoint");
			
			GameObject newChain = Instantiate(chainTest, attachPos.position, attachPos.rotation) as GameObject;
			newChain.GetComponent<ChainScript>().attachChain(attachPos.rigidbody);
		}
	}
}
