/*
 * Drives a point light's intensity through three phases. Once isOnFire and isAdjusting are set, it
 * waits timeBeforeOn and ramps up to maxIntensity. With isFlickering set, it then bounces between
 * minIntensity and maxIntensity. Clearing isOnFire while isAdjusting stays set ramps it down to
 * zero. SetOnFire restores flickerSpeed from IGNOREstartFlickerSpeed before each change, because
 * flickering overwrites it.
 */
using UnityEngine;

public class FireLight : MonoBehaviour {
	public bool isOnFire;
	public bool isAdjusting;
	public bool isFlickering;
	public float minIntensity;
	public float maxIntensity;
	public float flickerSpeed;
	public float timeBeforeOn;
	public float IGNOREstartFlickerSpeed;
	
	private bool isIncreasing;
	private float onTimer;
	
	void Start () {
		IGNOREstartFlickerSpeed = flickerSpeed;
	}

	void Update () {
		//If is Burning
		if(isOnFire)
		{
			if(isAdjusting)//Turn On Fire
			{
				onTimer += Time.deltaTime;
				if(onTimer >= timeBeforeOn)
				{
				this.gameObject.light.intensity += (Time.deltaTime*flickerSpeed);
					if(this.gameObject.light.intensity >= maxIntensity)
					{
						this.gameObject.light.intensity = maxIntensity;
						isAdjusting = false;
					}
				}
			}
			else if(isFlickering)
			{
				if(isIncreasing == true)
				{
				this.gameObject.light.intensity += (Time.deltaTime*flickerSpeed);
					if(this.gameObject.light.intensity >= maxIntensity)
					{
						this.gameObject.light.intensity = maxIntensity;
						isIncreasing = false;
						// Each reversal picks a new speed between 1 and 3.5 intensity units per
						// second, so the flicker period keeps varying.
						flickerSpeed = Random.Range(1f,3.5f);
					}
				}
				else
				{
					this.gameObject.light.intensity -= (Time.deltaTime*flickerSpeed);
					if(this.gameObject.light.intensity <= minIntensity)
					{
						this.gameObject.light.intensity = minIntensity;
						isIncreasing = true;
						flickerSpeed = Random.Range(1f,3.5f);
					}
				}
			}
		}//Turn OFF fire
		else if(isOnFire == false && isAdjusting == true)
		{
			this.gameObject.light.intensity -= (Time.deltaTime*flickerSpeed);
			if(this.gameObject.light.intensity <= 0)
			{
				this.gameObject.light.intensity = 0;
				isAdjusting = false;
				// Resetting onTimer makes the next ignition wait timeBeforeOn again.
				onTimer = 0;
			}
		}
	}
}
