/*
 * When a Player-tagged collider enters the trigger, waits delayTime seconds, then spawns
 * healingPrefab at the shrine's position and rotation and re-arms.
 */
using UnityEngine;

public class HealingShrine : MonoBehaviour
{
		public GameObject healingPrefab;
		public float delayTime;
		private float delayTimer;
		private bool hasTriggered;

		// Use this for initialization
		void Start ()
		{
				hasTriggered = false;
		}
	
		// Update is called once per frame
		void Update ()
		{
				if (hasTriggered) {
						delayTimer += Time.deltaTime;
						if (delayTimer >= delayTime) {
								Instantiate (healingPrefab, transform.position, transform.rotation);
								hasTriggered = false;
						}
				}
		}

		void OnTriggerEnter (Collider other)
		{
				// Entries during a pending delay are ignored, so at most one spawn is queued at a
				// time.
				if (other.tag == "Player" && hasTriggered == false) {
						hasTriggered = true;
						delayTimer = 0;
				}
		}
}
