/*
 * Plain data for one loot tooltip: box size, label and world object.
 */
using UnityEngine;

public class LootGUI
{
		public float boxWidth;
		public float boxHeight;
		public string boxText;
		public GameObject thisLootObject;
	
}
