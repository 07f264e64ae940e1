/*
 * Rebuilds health, mana, regeneration and spell multipliers from base attributes every frame and
 * regenerates current health and mana toward those maxima. SpellDamage combines a base amount with
 * spell power, elemental attunement and a type multiplier, then adds random variance and a
 * possible critical double.
 */
using UnityEngine;


public class PlayerStats : MonoBehaviour
{
	public float playerHealth;
	public float playerMana;
	private float currentHealth;
	private float currentMana;
	private float regenTimer;
	private float level;
	private float experience;
	private float experienceToLevel;
	private float talentPoints;
	private float healthRegen;
	private float manaRegen;
	private float spellPower;
	private float critChance;
	private float cooldownReduction;
	private float attunmentFire;
	private float attunmentWater;
	private float attunmentLightning;

	//player stats
	public float Intellect = 50;		//50 is default
	private float Spirit = 50;			//50 is default
	private float Precision = 50;		//50 is default
	private float Vitality = 50;		//50 is default
	public float Attunment=50;

	// Update is called once per frame
	void Update ()
		{
				//updating player stats
				Setstats ();
				regenTimer += Time.deltaTime;
				
				//Regeration 
				Regeneration ();
		}
	
	
	/// <summary>
	/// With every attribute at 50: health 1500, mana 1500, regen 350 each, spell power 2500, crit
	/// chance about 16.7 and cooldown reduction 1.
	/// </summary>
	void Setstats ()
		{
				playerHealth = 1000 + Vitality * 10;
				playerMana = 1000 + Intellect * 10;
				healthRegen = 50 + playerHealth / 5;
				manaRegen = 50 + playerMana / 5;
				spellPower = Intellect * 50;
				critChance = Precision / 3;
				cooldownReduction = Spirit / 50;
				attunmentFire = Attunment;
				attunmentWater = Attunment;
				attunmentLightning = Attunment;
		}
	
	//Handles Health and mana gain
	void Regeneration ()
		{
				// Only InCombat resets regenTimer. From three seconds after that reset, the full
				// regen amount is added every frame; before then, a fifth of it is added every
				// frame.
				if (currentHealth < playerHealth || currentMana < playerMana) {
						//if out of combat
						if (regenTimer >= 3) {
								currentHealth += healthRegen;
								currentMana += manaRegen;
								if (currentHealth > playerHealth)
										currentHealth = playerHealth;
								if (currentMana > playerMana)
										currentMana = playerMana;
						} else {
								currentHealth += healthRegen / 5;
								currentMana += manaRegen / 5;
								if (currentHealth > playerHealth)
										currentHealth = playerHealth;
								if (currentMana > playerMana)
										currentMana = playerMana;
						}
				}
		}
		//Combat Stuff
		
	// experienceGained
	public void ExperienceGain (float amount)
		{
				experience += amount;
				if (experience >= experienceToLevel) {
						LevelUp ();
				}
			}
	
	//Levels up for player
	public void LevelUp ()
		{
				
		}
	
	//For in combat method, reset regen timer
	private void InCombat ()
		{

				//reset Regen timer
				regenTimer = 0;
			}
	
	public float SpellDamage (float damage, string type, string element)
		{
				float typedmult = 0;
				float attunmentMult = 0;
				//Set Multipliers
				if (type == "Strike") {
						typedmult = 2f;
				} else if (type == "Nova") {
						typedmult = 0.5f;
				}  else if (type == "Cone") {
						typedmult = 1f;
				}
		
				if (element == "Fire") {
						attunmentMult = attunmentFire;
				} else if (element == "Water") {
						attunmentMult = attunmentWater;
				} else if (element == "Lightning") {
						attunmentMult = attunmentLightning;
				}
		
				float dmg = 0;
				// With the defaults, a Fire Strike of 100 is (100 + 2500 + 50 × 10) × 2 = 6200,
				// plus a random 1 to 620. A critical hit doubles that base to 12400 and lands
				// about one time in six.
				if (Random.Range (1f, 100f) < critChance) {
						Debug.Log ("CRITICAL");
						dmg = (damage + spellPower + attunmentMult * 10) * typedmult*2;
						dmg += Random.Range(1,dmg/10);
				} else {
						dmg = (damage + spellPower + attunmentMult * 10) * typedmult;
						dmg += Random.Range(1,dmg/10);
				}
				return dmg;
		}
	
	//Burn Effect
	float BurnDamage (float initialPower, float duration)
		{
				// Power 1000, attunement 50 and duration 5 give 100 × 50 / 5 = 1000 before the
				// random bonus.
				float damage = initialPower/10 * attunmentFire / duration;
				//add some randomness
				damage += Random.Range (1, damage/10);
				return damage;
		}
	//Slow rate
	float SlowRate ()
		{
		    
				// Default attunement 50 gives 32.5.
				return 20 + attunmentWater / 4;
		}
	//Slow duration
	float SlowDuration ()
		{
				return 2 + attunmentWater / 20;
		}
	//Chain damage
	float LightningChainDamage (float initialPower)
		{
				float damage;
				// The integer Range returns 1 to 99, which is compared against the same crit
				// chance.
				if (Random.Range (1, 100) < critChance) {
						damage = initialPower/10 * attunmentLightning*2;
				} else {
						damage = initialPower/10 * attunmentLightning;
				}
				damage += Random.Range (1, damage/10);
				return damage;
		}


}
