/*
 * Tracks potion counts. On keys 1 and 2 it spawns the matching drink prefab as a child of this
 * object and decrements that count. PotionPickup raises the counts, up to maxPotions.
 */
using UnityEngine;

public class Inventory : MonoBehaviour {
	public float numHealthPotions;
	public float numManaPotions;
	public float maxPotions;

	public float numOfGems;
	public float[] gemInventory;
	
	public GameObject healthDrinkPrefab;
	public GameObject manaDrinkPrefab;

	void Start () {
	
	}
	

	void Update () {

		//drink Health Potion (1)
		if(Input.GetKeyDown(KeyCode.Alpha1)){
			if(numHealthPotions>0){
						GameObject instance = Instantiate (healthDrinkPrefab, transform.position, transform.rotation) as GameObject;
						// Parenting makes the spawned drink move with the player's transform.
						instance.transform.parent = gameObject.transform;
						numHealthPotions--;
				}else{
						Debug.Log("No more health potions left!");
				}
		}
		
		//drink Mana Potion (2)
		if(Input.GetKeyDown(KeyCode.Alpha2)){
			if(numManaPotions>0){
						GameObject instance = Instantiate (manaDrinkPrefab, transform.position, transform.rotation) as GameObject;
						instance.transform.parent = gameObject.transform;
						numManaPotions--;
				}else{
						Debug.Log("No more mana potions left!");
				}
		}
	}
}
