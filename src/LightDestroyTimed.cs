using UnityEngine;

public class LightDestroyTimed : MonoBehaviour {
	public float timeUntilDestroyed;		//Time until Dstroyed
	public float fadeOutSpeed;							//How fast the light fades out
	public bool isActive;								//Is Falling Object active
	public bool fadeOut;								//Turn on fading
	public bool fadeIn;									//Turn on Fade in
	
	private float myTimer;								//My Timer
	private float myIntensity;							//What My intensity started as
	// Use this for initialization
	void Start () {
		//If you must fade in then let's go ahead and do it
		if (fadeIn) {
						// Saves the authored intensity as the fade-in target before zeroing it.
						myIntensity = gameObject.light.intensity;
						gameObject.light.intensity = 0;
				}
	}
	
	// Update is called once per frame
	void Update () {
		//if is active lets go ahead and update
		if (isActive) {
			//Increase Timer
			myTimer +=Time.deltaTime;
			//If we are fading in
			if(fadeIn)
			{
				// Fade-in uses fadeOutSpeed too.
				gameObject.light.intensity += (fadeOutSpeed * Time.deltaTime);
				if(gameObject.light.intensity >= myIntensity)
				{
					gameObject.light.intensity = myIntensity;
					fadeIn = false;
				}
			}
			//If Timer is run out
			if(myTimer >= timeUntilDestroyed)
			{
				// The timer runs from the first active frame, fade-in included. With fadeOut the
				// object lives on after expiry until intensity reaches zero.
				if(fadeOut) //Fade out?
				{
					gameObject.light.intensity -= (fadeOutSpeed * Time.deltaTime);
					//once we are done fading out
					if(gameObject.light.intensity <= 0)
					{
						Destroy(gameObject);
					}
				}
				else //Regular destroy
				{
					Destroy(gameObject);
				}
			}
		}
	}
}
