/*
 * Dims this object's Light to zero over life seconds. Each frame subtracts initIntensity *
 * deltaTime / life, so with life 0.2 the whole starting intensity is gone after 0.2 s of frames.
 */
using UnityEngine;

namespace EpicToonFX{
public class ETFXLightFade : MonoBehaviour {

	Light li;
	float initIntensity;
	[Header("Seconds to dim the light")]
	public float life = 0.2f;
	public bool killAfterLife = true;
	
	// Use this for initialization
	void Start () {
		if(gameObject.GetComponent<Light>()){
			li = gameObject.GetComponent<Light>();
			initIntensity = li.intensity;
		}else{
			print ("No light object found on " + gameObject.name);
		}
	}
	
	// Update is called once per frame
	void Update () {
		//If the GameObject has the light component
		if(gameObject.GetComponent<Light>()){
			//Reduce the intensity of the light over its life
			li.intensity -= initIntensity * (Time.deltaTime/life);
			//Kill the Light after its life is over
			if(killAfterLife && li.intensity <= 0){
				// Once the Light is removed, the GetComponent check above fails, so fading stops
				// on later frames while the GameObject itself remains.
				Destroy(gameObject.GetComponent<Light>());
			}
		}
	}
}
}
