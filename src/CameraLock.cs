using UnityEngine;

public class CameraLock : MonoBehaviour {
    //Target the camera's gonna lock to
    public GameObject player; 
	//Distance offset
	public int DistanceAway = 25;
	// Height Offset
	public int DistanceUp = 35;
	private Vector3 velocity = Vector3.zero;
	
	
	// Use this for initialization
	void Start () {
		// Start overwrites the inspector values, so the offsets are always 25 back and 35 up.
		DistanceAway= 25;
		DistanceUp = 35;
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 pos = player.transform.position;
		Vector3 Dest = new Vector3(pos.x, pos.y + DistanceUp, pos.z - DistanceAway);
		transform.position = Vector3.SmoothDamp(transform.position, Dest, ref velocity, 0.1f);
	}
}
