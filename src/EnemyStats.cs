/*
 * Holds an enemy's health, regenerates it on a three-second cycle and destroys the enemy once
 * health is zero or below. Particle hits from player spells become damage through
 * PlayerStats.SpellDamage on the object named "Guy". Repeated hits from the same spell object are
 * throttled by its instance id.
 */
using UnityEngine;
using System.Collections;

public class EnemyStats : MonoBehaviour {
	public float healthMax;
	public float healthCurrent;
	public float healthRegen;
	public float power;
	private float experienceDrop;
	private float dropRate;
	private bool rangeAttack;
	private float regenTimer;
	private float leeshRange=200;
	private float distanceToSpawn;
	private float distanceToPlayer=100;
	private float attackRange=20;
	public float scale=1;
	public int lastSpell;
	private float dmgTimer;
	private float damageTaken;

	void Start () {
		// With scale 1, max health is 10000 and regen is 2000 per tick, so an empty bar refills in
		// five ticks (15 seconds).
		healthMax = 10000 * scale;
		healthCurrent = healthMax;
		healthRegen = healthMax / 5f;
		power = 100*scale;
		lastSpell = 0;
	}
	
	void Update () {
		regenTimer += Time.deltaTime;

		Regenerate ();
	
		if (healthCurrent <= 0) {
				Death ();
		}
		if(distanceToSpawn>leeshRange){ 
			ReturnToSpawn();
		}
		if(distanceToPlayer<attackRange){
				Attack();
		}
	}


	void OnParticleCollision(GameObject spell){
		SpellObjectScript thisSpellObj;
		PlayerStats playerStats;
		thisSpellObj = spell.transform.parent.GetComponent<SpellObjectScript>();
		playerStats = GameObject.Find("Guy").GetComponent<PlayerStats>();
		string type = thisSpellObj.thisSpell.Type;
		string element = thisSpellObj.thisSpell.Element;
		float dmg = 100;
		
		// A continuing stream from one spell object deals damage only once dmgTimer passes 0.5.
		// dmgTimer only advances inside this handler, so it sums the delta time of collision
		// frames rather than elapsed time.
		if (spell.GetInstanceID () == lastSpell) {
			if (dmgTimer >0.5) {
				dmgTimer = 0;
				TakeDamage (playerStats.SpellDamage (dmg, type, element));
			}
				} else {
						lastSpell = spell.GetInstanceID ();
						dmgTimer = 0;
						TakeDamage (playerStats.SpellDamage (dmg, type, element));
						// Elemental effects start only on the first hit from a new spell object.
						ElementalEffects (element);
				}
				dmgTimer += Time.deltaTime;
	}

	//takes damage 
	void TakeDamage(float dmg){
		Debug.Log (dmg);
		healthCurrent -= dmg;
		
	}

	//Elemental effects
	void ElementalEffects(string element){
		if(element=="Fire"){
			StartCoroutine(BurnEffect());
		}else if(element=="Water"){
			StartCoroutine(SlowEffect());
		}
	}

	//Burn effect
	IEnumerator BurnEffect(){
		yield return new WaitForSeconds(0); 
	}

	//slow
	IEnumerator SlowEffect(){
		yield return new WaitForSeconds(0);
	}

	//dies
	void Death(){
		Destroy(gameObject);
	}
	
	//gain health
	void Regenerate(){
		// Every 3 seconds healthRegen is added, capped at healthMax.
		if (regenTimer >= 3) {
			regenTimer = 0;
			healthCurrent += healthRegen;
			if (healthCurrent > healthMax)
				healthCurrent = healthMax;
		} 
	}
	
	void ReturnToSpawn(){
	}
	
	void Attack(){
		
	}
}
