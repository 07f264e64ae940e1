/*
 * Configures a spawned spell from the SpellData assigned to thisSpell and removes it when a
 * countdown runs out. The first Update with a non-null Type enables the child object for that Type
 * and, for Cone and Nova, applies the element's texture. A cone lives while the left button is
 * held.
 */
using UnityEngine;

public class SpellObjectScript : MonoBehaviour {
	
	public SpellData thisSpell;

	private bool hasUpdated;
	private bool hasLetGo;

	public Material Spell_Mat;
	
	public Texture Fire_Tex;
	public Texture Water_Tex;
	public Texture Lightning_Tex;



	private bool isEmitting;

	private float DestroyTimer = 3.0f;

	// Use this for initialization
	void Start () {

		hasUpdated = false;
		hasLetGo = false;
	}
	
	// Update is called once per frame
	void Update () {
	
		//Updates ability when it is created
		if(!hasUpdated && thisSpell.Type != null)
		{
			// Waits for Type because SpellCast sets thisSpell only after Instantiate returns;
			// hasUpdated keeps this setup to one run.
			isEmitting = true;
			if(thisSpell.Type == "Ball")
			{
				
			}
			else if(thisSpell.Type == "Strike")
			{
				transform.FindChild("Strike").gameObject.SetActive(true);
				// The Strike child holds one grandchild per element, named exactly as the Element
				// string.
				transform.FindChild("Strike").transform.FindChild(thisSpell.Element).gameObject.SetActive(true);
			}
			else if(thisSpell.Type == "Cone")
			{
				transform.FindChild("Cone").gameObject.SetActive(true);

				if(thisSpell.Element == "Fire")
				{
					transform.FindChild("Cone").renderer.material.mainTexture = Fire_Tex;
				}
				else if(thisSpell.Element == "Water")
				{
					transform.FindChild("Cone").renderer.material.mainTexture = Water_Tex;
				}
				else if(thisSpell.Element == "Lightning")
				{
					transform.FindChild("Cone").renderer.material.mainTexture = Lightning_Tex;
				}
			}
			else if(thisSpell.Type == "Nova")
			{
				transform.FindChild("AOE").gameObject.SetActive(true);
				
				if(thisSpell.Element == "Fire")
				{
					transform.FindChild("AOE").renderer.material.mainTexture = Fire_Tex;
				}
				else if(thisSpell.Element == "Water")
				{
					transform.FindChild("AOE").renderer.material.mainTexture = Water_Tex;
				}
				else if(thisSpell.Element == "Lightning")
				{
					transform.FindChild("AOE").renderer.material.mainTexture = Lightning_Tex;
				}
			}
			else if(thisSpell.Type == "Enchant")
			{
			}

			hasUpdated = true;
		}

		//Destroy Timer
		if(thisSpell.Type == "Cone")
		{
			AimerScript aimerScript = Camera.main.GetComponent<AimerScript>();
			// Faces the cone toward AimerScript.hit2 on the horizontal plane only.
			transform.LookAt(new Vector3(aimerScript.hit2.point.x, gameObject.transform.position.y, aimerScript.hit2.point.z));
			if(hasLetGo == true)
			{
				DestroyTimer -= Time.deltaTime;
			}
			else if(!Input.GetMouseButton(0) || Input.GetKeyDown(KeyCode.Q) || Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.E) || Input.GetKeyDown(KeyCode.R))
			{
				// Example: a cone held 5 s then released stops emitting and is destroyed about 2 s
				// later, while a Strike lasts about 3 s.
				hasLetGo = true;

				DestroyTimer = 2.0f;
				
				ParticleEmitter particleTemp = transform.FindChild("Cone").GetComponent<ParticleEmitter>();
				
				particleTemp.emit = false;
			
			}
		}
		else if(thisSpell.Type == "Strike")
		{
			DestroyTimer -= Time.deltaTime;
		}
		else
		{
			DestroyTimer -= Time.deltaTime;
		}
		
		if(DestroyTimer <= 0.0f)
		{
			Destroy(gameObject);
		}
	}
}
