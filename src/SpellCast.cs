/*
 * Maps the ability keys Q, W, E and R to spell definitions read from Spell.txt and spawns
 * Spell_Prefab for them. Start creates four empty SpellData slots and parses the file into them by
 * matching GemID values against Q_ID to R_ID. In Update, a key either casts at once (Enchant or
 * Nova) or enters an aiming state that shows one of three aimers. A left click then spawns the
 * spell, placed by its Type and Element, and a right click cancels. Each spawned object receives
 * its SpellData through SpellObjectScript.thisSpell.
 */
using UnityEngine;
using System.IO;
using System.Collections;
using System.Collections.Generic;

public class SpellCast : MonoBehaviour {


	/// <summary>
	/// Compared with the text after '=' on GemID lines; the first of Q, W, E, R whose ID matches
	/// receives the following Element and Type lines.
	/// </summary>
	public string Q_ID;
	public string W_ID;
	public string E_ID;
	public string R_ID;



	/// <summary>
	/// Set from pressing a key for an aimed spell until the next left or right click; a left click
	/// only casts while this is true.
	/// </summary>
	private bool isAiming;

	public float spellHeight;

	public SpellData Q_Spell;
	public SpellData W_Spell;
	public SpellData E_Spell;
	public SpellData R_Spell;

	public SpellData Current_Spell;

	public GameObject Spell_Prefab;

	public GameObject Cone_Aimer;
	public GameObject Strike_Aimer;
	public GameObject Ball_Aimer;


	// Use this for initialization
	void Start () {

		// StartCoroutine runs UpdateSpells up to its first yield immediately, so the whole file is
		// parsed into these slots before Start returns.
		Q_Spell = new SpellData();
		W_Spell = new SpellData();
		E_Spell = new SpellData();
		R_Spell = new SpellData();
		Current_Spell = new SpellData();

		StartCoroutine(UpdateSpells());
	}
	
	// Update is called once per frame
	void Update () {
	
		if(Input.GetKeyDown(KeyCode.Q))
		{
			// A type with an aimer that is not Cone, Ball or Strike still arms aiming but leaves
			// the aimers as they were.
			if(Q_Spell.hasAimer == true)
			{
				if(Q_Spell.Type == "Cone")
				{
					Ball_Aimer.SetActive(false);
					Strike_Aimer.SetActive(false);
					Cone_Aimer.SetActive(true);
				}
				else if(Q_Spell.Type == "Ball")
				{
					Cone_Aimer.SetActive(false);
					Strike_Aimer.SetActive(false);
					Ball_Aimer.SetActive(true);
				}
				else if(Q_Spell.Type == "Strike")
				{
					Cone_Aimer.SetActive(false);
					Ball_Aimer.SetActive(false);
					Strike_Aimer.SetActive(true);
				}

				Current_Spell = Q_Spell;
				isAiming = true;
			}
			else
			{
				// Spells without an aimer spawn at the caster right away, and any aiming in
				// progress is dropped.
				GameObject tempSpell = Instantiate(Spell_Prefab, this.transform.position + Vector3.up*spellHeight, transform.rotation) as GameObject;
				SpellObjectScript script = tempSpell.GetComponent<SpellObjectScript>();
				script.thisSpell = Q_Spell;
				Cone_Aimer.SetActive(false);
				Ball_Aimer.SetActive(false);
				Strike_Aimer.SetActive(false);
				isAiming = false;
			}
		}
		
		else if (Input.GetKeyDown(KeyCode.W))
		{
			if(W_Spell.hasAimer == true)
			{
				if(W_Spell.Type == "Cone")
				{
					Ball_Aimer.SetActive(false);
					Strike_Aimer.SetActive(false);
					Cone_Aimer.SetActive(true);
				}
				else if(W_Spell.Type == "Ball")
				{
					Cone_Aimer.SetActive(false);
					Strike_Aimer.SetActive(false);
					Ball_Aimer.SetActive(true);
				}
				else if(W_Spell.Type == "Strike")
				{
					Cone_Aimer.SetActive(false);
					Ball_Aimer.SetActive(false);
					Strike_Aimer.SetActive(true);
				}

				Current_Spell = W_Spell;
				isAiming = true;
			}
			else
			{
				GameObject tempSpell = Instantiate(Spell_Prefab, this.transform.position + Vector3.up*spellHeight, transform.rotation) as GameObject;
				SpellObjectScript script = tempSpell.GetComponent<SpellObjectScript>();
				script.thisSpell = W_Spell;
				Cone_Aimer.SetActive(false);
				Ball_Aimer.SetActive(false);
				Strike_Aimer.SetActive(false);
				isAiming = false;
			}
		}
		
		else if (Input.GetKeyDown(KeyCode.E))
		{
			if(E_Spell.hasAimer == true)
			{
				if(E_Spell.Type == "Cone")
				{
					Ball_Aimer.SetActive(false);
					Strike_Aimer.SetActive(false);
					Cone_Aimer.SetActive(true);
				}
				else if(E_Spell.Type == "Ball")
				{
					Cone_Aimer.SetActive(false);
					Strike_Aimer.SetActive(false);
					Ball_Aimer.SetActive(true);
				}
				else if(E_Spell.Type == "Strike")
				{
					Cone_Aimer.SetActive(false);
					Ball_Aimer.SetActive(false);
					Strike_Aimer.SetActive(true);
				}

				Current_Spell = E_Spell;
				isAiming = true;
			}
			else
			{
				GameObject tempSpell = Instantiate(Spell_Prefab, this.transform.position + Vector3.up*spellHeight, transform.rotation) as GameObject;
				SpellObjectScript script = tempSpell.GetComponent<SpellObjectScript>();
				script.thisSpell = E_Spell;
				Cone_Aimer.SetActive(false);
				Ball_Aimer.SetActive(false);
				Strike_Aimer.SetActive(false);
				isAiming = false;
			}
		}

		else if (Input.GetKeyDown(KeyCode.R))
		{
			if(R_Spell.hasAimer == true)
			{
				if(R_Spell.Type == "Cone")
				{
					Ball_Aimer.SetActive(false);
					Strike_Aimer.SetActive(false);
					Cone_Aimer.SetActive(true);
				}
				else if(R_Spell.Type == "Ball")
				{
					Cone_Aimer.SetActive(false);
					Strike_Aimer.SetActive(false);
					Ball_Aimer.SetActive(true);
				}
				else if(R_Spell.Type == "Strike")
				{
					Cone_Aimer.SetActive(false);
					Ball_Aimer.SetActive(false);
					Strike_Aimer.SetActive(true);
				}

				Current_Spell = R_Spell;
				isAiming = true;
			}
			else
			{
				GameObject tempSpell = Instantiate(Spell_Prefab, this.transform.position + Vector3.up*spellHeight, transform.rotation) as GameObject;
				SpellObjectScript script = tempSpell.GetComponent<SpellObjectScript>();
				script.thisSpell = R_Spell;
				Cone_Aimer.SetActive(false);
				Ball_Aimer.SetActive(false);
				Strike_Aimer.SetActive(false);
				isAiming = false;
			}
		}

		// Checked after the key handling in the same frame, so a key press and a left click in one
		// frame arm and cast together.
		if(isAiming && Input.GetMouseButtonDown(0))
		{
			GameObject tempSpell = null;

			if(Current_Spell.Type == "Strike")
			{
				// Lightning and Water strikes cast a ray straight down from 20 units above the
				// aimer. If it hits nothing, no object spawns, but the aimers are still hidden
				// below.
				if(Current_Spell.Element == "Lightning" || Current_Spell.Element == "Water")
				{
					RaycastHit hit;
					if(Physics.Raycast(Strike_Aimer.transform.position + Vector3.up*20, -Vector3.up, out hit))
					{
						tempSpell = Instantiate(Spell_Prefab, hit.point, transform.rotation) as GameObject;
					}
				}
				else
				{
					tempSpell = Instantiate(Spell_Prefab, Strike_Aimer.transform.position, transform.rotation) as GameObject;

				}
			}
			else if(Current_Spell.Type == "Cone")
			{
				tempSpell = Instantiate(Spell_Prefab, this.transform.position + Vector3.up*spellHeight, Cone_Aimer.transform.rotation) as GameObject;
				// Parenting keeps the cone attached to the moving caster.
				tempSpell.transform.parent = gameObject.transform;
			}
			else
			{
				tempSpell = Instantiate(Spell_Prefab, this.transform.position + Vector3.up*spellHeight, transform.rotation) as GameObject;
			}
			
			if(tempSpell != null)
			{
				SpellObjectScript script = tempSpell.GetComponent<SpellObjectScript>();
				script.thisSpell = Current_Spell;
			}
			Cone_Aimer.SetActive(false);
			Ball_Aimer.SetActive(false);
			Strike_Aimer.SetActive(false);
			isAiming = false;
		}

		// Right click hides the aimers and cancels the aimed spell.
		if(Input.GetMouseButtonDown(1))
		{
			Cone_Aimer.SetActive(false);
			Ball_Aimer.SetActive(false);
			Strike_Aimer.SetActive(false);
			isAiming = false;
		}
	}

	/// <summary>
	/// Reads key=value lines grouped under GemID lines. Any line containing "//" anywhere is
	/// skipped. The Contains checks run in order, so a line containing both GemID and Type counts
	/// only as GemID.
	/// </summary>
	IEnumerator UpdateSpells() {
		string tempSpell = null;
		
		string[] spelllines = File.ReadAllLines("Spell.txt");
		foreach(string readline in spelllines) {
			if(readline.Contains("//")) continue;
			else if(readline.Contains("GemID")) {
				string[] sComp = readline.Split(new char[] {'='});
				// Picks the slot for the lines that follow. An unmatched ID sets an empty marker,
				// so lines up to the next GemID are ignored, as are lines before the first GemID
				// while tempSpell is null. Example: with W_ID "7", the line GemID=7 routes the
				// next Element=Fire and Type=Cone into W_Spell.
				if(sComp[0] == "GemID") {
				     if(sComp[1] == Q_ID) tempSpell = "Q";
				else if(sComp[1] == W_ID) tempSpell = "W";
				else if(sComp[1] == E_ID) tempSpell = "E";
				else if(sComp[1] == R_ID) tempSpell = "R";
				else tempSpell = string.Empty;
				}
			}
			else if(readline.Contains("Element")) {
				string[] sComp = readline.Split(new char[] {'='});
				if(tempSpell == "Q") Q_Spell.Element = sComp[1];
				if(tempSpell == "W") W_Spell.Element = sComp[1];
				if(tempSpell == "E") E_Spell.Element = sComp[1];
				if(tempSpell == "R") R_Spell.Element = sComp[1];
			}
			else if(readline.Contains("Type")) {
				string[] sComp = readline.Split(new char[] {'='});
				if(tempSpell == "Q") {
					Q_Spell.Type = sComp[1];
					// Enchant and Nova cast on key press; every other type waits for a click.
					if(sComp[1] != "Enchant" && sComp[1] != "Nova") {
						Q_Spell.hasAimer = true;
					} else {
						Q_Spell.hasAimer = false;
					}
				}
				if(tempSpell == "W") {
					W_Spell.Type = sComp[1];
					if(sComp[1] != "Enchant" && sComp[1] != "Nova") {
						W_Spell.hasAimer = true;
					} else {
						W_Spell.hasAimer = false;
					}
				}
				if(tempSpell == "E") {
					E_Spell.Type = sComp[1];
					if(sComp[1] != "Enchant" && sComp[1] != "Nova") {
						E_Spell.hasAimer = true;
					} else {
						E_Spell.hasAimer = false;
					}
				}
				if(tempSpell == "R") {
					R_Spell.Type = sComp[1];
					if(sComp[1] != "Enchant" && sComp[1] != "Nova") {
						R_Spell.hasAimer = true;
					} else {
						R_Spell.hasAimer = false;
					}
				}
			}
		}
		yield return new WaitForSeconds(1.0f);

	}

}
