/*
 * Serializable spell description; its Element and Type strings select the damage and effect
 * branches.
 */
using System;
using UnityEngine;


[Serializable]
public class SpellData
{
		public string Element;
		public string Type;
		public bool hasAimer;

}
