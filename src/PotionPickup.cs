using UnityEngine;

/// <summary>
/// Registers a tooltip on Start. While the player overlaps and is under maxPotions, it adds a
/// potion, drops its tooltip entry and destroys itself. At max it stays in the world.
/// </summary>
public class PotionPickup : MonoBehaviour
{
		/// <summary>
		/// The same instance is searched for by reference when the potion is picked up.
		/// </summary>
		private LootGUI GUIData	 = new LootGUI ();	//How to add this to the spawnedLoot Array List

		public bool isHealth;				// What type of health potion

		public float myboxWidth;	//Box Width when it pops up
		public float myboxHeight;
		public string myboxText;

		/// <summary>
		/// Search index for the tooltip list. The mana branch uses a local of the same name
		/// instead.
		/// </summary>
		int tempCheck;						//Temporary use for items in List of items removal
		// Use this for initialization
		void Start ()
		{
				// Needs a LootToolTip on the main camera.
				LootToolTip lootScript = Camera.main.GetComponent<LootToolTip> ();
		
				GUIData.boxHeight = myboxHeight;
				GUIData.boxWidth = myboxWidth;
				GUIData.boxText = myboxText;
				GUIData.thisLootObject = gameObject;
		
				lootScript.spawnedLoot.Add (GUIData);
		}
	
		// Update is called once per frame
		void Update ()
		{
		
		}
		
		//Calls when object collider hits this gameobjects collider
		void OnTriggerStay (Collider other)
		{
				//if collided with player
				// Still listed: a second call before the destroy finds it picked up already.
				if (other.transform.tag == "Player" && Camera.main.GetComponent<LootToolTip> ().spawnedLoot.Contains (GUIData)) {
			
						//Get the players Inventory
						Inventory inven = other.GetComponent<Inventory> ();
			
			
						//if is health potion
						if (isHealth) {
				
								//check to see if at max potions
								if (inven.numHealthPotions < inven.maxPotions) {
										//add potion to the inventory
										inven.numHealthPotions++;
					
					
										// Linear search by reference over up to 500 slots. Setting
										// the index to 501 ends the loop after removal.
										LootToolTip lootScript = Camera.main.GetComponent<LootToolTip> ();
					
										//remove this item from List and delete object
										while(tempCheck < 500)
										{
												if(lootScript.spawnedLoot[tempCheck] == GUIData)
												{
													lootScript.spawnedLoot.RemoveAt(tempCheck);
													tempCheck = 501;
													Destroy (gameObject);
												}
												else
												{
													tempCheck += 1;
												}
										}
									
								} else { //reached max already
								}
						} else {//else if is Mana potion
				
								//Check to see if at max potions
								if (inven.numManaPotions < inven.maxPotions) {
										//add potion to the inventory
										inven.numManaPotions++;
					
										LootToolTip lootScript = Camera.main.GetComponent<LootToolTip> ();
					
										//remove this item from List and delete object
										int tempCheck = 0;
										while(tempCheck < 500)
										{
												if(lootScript.spawnedLoot[tempCheck] == GUIData)
												{
													lootScript.spawnedLoot.RemoveAt(tempCheck);
													tempCheck = 501;
													Destroy (gameObject);
												}
												else
												{
													tempCheck += 1;
												}
										}
										
								} else { //reached max already
								}
						}
				}
		}
}
