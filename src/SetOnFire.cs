using UnityEngine;

/// <summary>
/// Switches a fire's particles and FireLight by the element of the spell that hits it. A Lightning
/// Strike on an object with allowsLightning wrecks it permanently.
/// </summary>
public class SetOnFire : MonoBehaviour
{
	public bool allowsLightning;			//If this can be hurt by lightning
	public GameObject NormalObject;			//object to set active if not damaged
	public GameObject DamagedObject;		//if damaged

	private bool hitByLightning;			//False unless hit by lightning staff

	// Use this for initialization
	void Start ()
	{
		hitByLightning = false;
	}
	
	// Update is called once per frame
	void Update ()
	{
	}

	//triggered when gameObject is hit by spell object
	void OnParticleCollision(GameObject other){

		SpellObjectScript thisSpellObj = null;			//this spell

		//decide what is hitting the barrels
		//if they were hit by player the spell object is slightly differnt spot then
		//when hit by enemy
		if (other.transform.root.tag == "Player") {
			// Player spells sit on a child named "Spell Object(Clone)" of the player root. Other
			// spells carry the script on their root.
			thisSpellObj = other.transform.root.FindChild("Spell Object(Clone)").GetComponent<SpellObjectScript>();
		} else {
			thisSpellObj = other.transform.root.GetComponent<SpellObjectScript>();		
		}
		
		//if the barrel hasnt been hit by lightning
		if (hitByLightning == false) {
			//if fire spell
			if (thisSpellObj.thisSpell.Element == "Fire") {
				// Expects children Fire1 holding InnerCore, OuterCore and smoke, plus a Point
				// Light with a FireLight. Once hitByLightning is set, every hit is ignored.
				ParticleEmitter innerCoreEmitter = transform.FindChild ("Fire1").FindChild ("InnerCore").GetComponent<ParticleEmitter> ();
				ParticleEmitter outerCoreEmitter = transform.FindChild ("Fire1").FindChild ("OuterCore").GetComponent<ParticleEmitter> ();
				ParticleEmitter smokeEmitter = transform.FindChild ("Fire1").FindChild ("smoke").GetComponent<ParticleEmitter> ();
				innerCoreEmitter.emit = true;
				outerCoreEmitter.emit = true;
				smokeEmitter.emit = true;
				
				FireLight thisFireLight = transform.FindChild ("Point Light").GetComponent<FireLight> ();
				
				// Restores the authored speed so the ramp does not use the last random flicker
				// speed.
				thisFireLight.flickerSpeed = thisFireLight.IGNOREstartFlickerSpeed;
				thisFireLight.isOnFire = true;
				// With isOnFire true the light ramps up after timeBeforeOn. With it false, as
				// below, the light fades to zero.
				thisFireLight.isAdjusting = true;
			} else if (thisSpellObj.thisSpell.Element == "Water") { //if water spell
				ParticleEmitter innerCoreEmitter = transform.FindChild ("Fire1").FindChild ("InnerCore").GetComponent<ParticleEmitter> ();
				ParticleEmitter outerCoreEmitter = transform.FindChild ("Fire1").FindChild ("OuterCore").GetComponent<ParticleEmitter> ();
				ParticleEmitter smokeEmitter = transform.FindChild ("Fire1").FindChild ("smoke").GetComponent<ParticleEmitter> ();
				
				innerCoreEmitter.emit = false;
				outerCoreEmitter.emit = false;
				smokeEmitter.emit = false;
				
				FireLight thisFireLight = transform.FindChild ("Point Light").GetComponent<FireLight> ();
				
				thisFireLight.flickerSpeed = thisFireLight.IGNOREstartFlickerSpeed;
				thisFireLight.isOnFire = false;
				thisFireLight.isAdjusting = true;
			} else if (thisSpellObj.thisSpell.Element == "Lightning" && 
			           thisSpellObj.thisSpell.Type == "Strike" &&
			           allowsLightning == true) { //if Lightning
				ParticleEmitter innerCoreEmitter = transform.FindChild ("Fire1").FindChild ("InnerCore").GetComponent<ParticleEmitter> ();
				ParticleEmitter outerCoreEmitter = transform.FindChild ("Fire1").FindChild ("OuterCore").GetComponent<ParticleEmitter> ();
				ParticleEmitter smokeEmitter = transform.FindChild ("Fire1").FindChild ("smoke").GetComponent<ParticleEmitter> ();
				
				innerCoreEmitter.emit = false;
				outerCoreEmitter.emit = false;
				smokeEmitter.emit = false;
				
				FireLight thisFireLight = transform.FindChild ("Point Light").GetComponent<FireLight> ();
				
				thisFireLight.flickerSpeed = thisFireLight.IGNOREstartFlickerSpeed;
				thisFireLight.isOnFire = false;
				thisFireLight.isAdjusting = true;
				
				hitByLightning = true;		//once hit by lightning nothing else affects it
				
				// Swaps to the damaged model and hides the normal one.
				DamagedObject.SetActive(true);
				NormalObject.SetActive(false);
			}
		}
	}
}
