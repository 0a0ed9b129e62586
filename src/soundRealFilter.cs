/*
 * Adds a low-pass filter and a reverb filter to this object. Each frame it sets the cutoff
 * frequency and the reverb dry level from the distance to the player. When useLinecast is on and
 * any collider lies between the two, the dry level is lowered further.
 */
using UnityEngine;

public class soundRealFilter : MonoBehaviour {

	AudioLowPassFilter filter;
	AudioReverbFilter reverb;

	int maxDistance = 80;

	float distance;

	public bool useLinecast = true;

	void Awake () {

		// These filters are added in Awake, so the GetComponent lookups in Start find them.
		filter = gameObject.AddComponent<AudioLowPassFilter>();
		reverb = gameObject.AddComponent<AudioReverbFilter>();
		reverb.room = -1000f;
		reverb.roomHF = -4000f;
		reverb.roomLF = 0f;
		reverb.decayTime = 0.3f;
		reverb.decayHFRatio = 0.1f;
		reverb.reflectionsLevel = -2500f;
		reverb.reflectionsDelay = 0.06f;
		reverb.reverbLevel = 1000f;
		reverb.reverbDelay = 0.03f;
		reverb.hfReference = 14256f;
		reverb.lfReference = 711f;
		reverb.diffusion = 100f;
		reverb.density = 100f;
	}

	void Start () {
		filter = GetComponent<AudioLowPassFilter>();		
		reverb = GetComponent<AudioReverbFilter>();
	}
	
	void Update () {
		distance = Vector3.Distance(transform.position, GameManager.Player.transform.position);
		if (useLinecast) {
			if (Physics.Linecast (transform.position, GameManager.Player.transform.position)) {
				filter.cutoffFrequency = sinerpCutoff();
				// A blocked line of sight halves the dry level (600 mB lower), making the sound more
				// muffled behind walls.
				reverb.dryLevel = sinerpDryLevel() - 600;
			} else {
				filter.cutoffFrequency = sinerpCutoff();
				reverb.dryLevel = sinerpDryLevel();
			}
		} else {
			filter.cutoffFrequency = sinerpCutoff();
			reverb.dryLevel = sinerpDryLevel();
		}
	}

	int sinerpCutoff() {
		//clamp
		float clampedDistance = Mathf.Clamp (distance, 0, maxDistance);
		//normalize
		float normalDistance = clampedDistance / maxDistance;

		// The result falls from 22000 Hz at distance 0 to a floor of 1500 at 80. For example,
		// distance 40 gives sin(π/4) ≈ 0.707, and 22000 − 15556 gives 6444.
		float sineerp = Mathf.Sin (normalDistance * Mathf.PI * 0.5f);

		//reverse sineerp
		float reverseSineerp = 22000 - sineerp * 22000;

		//map to a useful value
		return (int)Mathf.Clamp (reverseSineerp, 1500, 22000);
	
	}
	int sinerpDryLevel() {
		//clamp
		float clampedDistance = Mathf.Clamp (distance, 0, 32);
		//normalize
		float normalDistance = clampedDistance / maxDistance;
		
		// Distance is capped at 32 but divided by 80, so the input stays at or below 0.4. For
		// example, distance 40 clamps to 32, giving sin(0.2π) ≈ 0.588 and a dry level of about
		// −1763.
		float sineerp = Mathf.Sin (normalDistance * Mathf.PI * 0.5f);	
		
		float reverseSineerp = sineerp * -3000;
	
		return (int)Mathf.Clamp (reverseSineerp, -5000, 0);
	}
}
