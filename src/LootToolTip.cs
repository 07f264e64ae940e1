/*
 * Each GUI pass, draws a labelled box above every registered loot object by projecting its
 * position through this object's camera. Pickups add and remove the entries.
 */
using UnityEngine;
using System.Collections;

public class LootToolTip : MonoBehaviour {
	public GameObject Target;

	public float heightAboveObject;
	public ArrayList spawnedLoot = new ArrayList();
	// Use this for initialization
	void Start () 
	{
	
	}
	
	// Update is called once per frame
	void Update ()
	{
	
	}
	
	void OnGUI(){
			foreach (LootGUI currentLoot in spawnedLoot){
					Vector3 GUIPosition = camera.WorldToScreenPoint(currentLoot.thisLootObject.transform.position + (Vector3.up * heightAboveObject));
					// Screen space has y pointing up and GUI space has y pointing down, so y is
					// flipped. x is shifted to centre the box.
					GUI.Box (new Rect (GUIPosition.x - (currentLoot.boxWidth / 2f), Screen.height - GUIPosition.y,
									currentLoot.boxWidth, currentLoot.boxHeight), currentLoot.boxText);
			}
	}
}
