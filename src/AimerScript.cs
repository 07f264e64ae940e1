/*
 * Each frame casts a ray from the main camera through the mouse cursor against layer 8 only; on a
 * hit it stores the hit, lifts one aimer above the point and turns the other two toward it.
 */
using UnityEngine;

public class AimerScript : MonoBehaviour {
		public GameObject Cone_Aimer;
		public GameObject Strike_Aimer;
		public GameObject Ball_Aimer;
		public RaycastHit hit2;
		// Use this for initialization
		void Start () {
	
		}
	
		// Update is called once per frame
		void Update () {

				Ray ray2 = Camera.main.ScreenPointToRay (Input.mousePosition);
				RaycastHit hit;
				int layermask = 1 << 8;    // mask for the layermask
		
				if (Physics.Raycast (ray2, out hit, Mathf.Infinity, layermask)) {
						hit2 = hit;
						Strike_Aimer.transform.position = hit.point + Vector3.up;
						Ball_Aimer.transform.LookAt (hit.point);
						// Targets the cone's own height so it only yaws and never tilts.
						Cone_Aimer.transform.LookAt (new Vector3 (hit.point.x, Cone_Aimer.transform.position.y, hit.point.z));
			
			
				
				}

		}
}
