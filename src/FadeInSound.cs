/*
 * Fades the attached AudioSource in from silence each frame, adding maxVolume every fadeLength
 * seconds until volume reaches maxVolume.
 */
using UnityEngine;

public class FadeInSound : MonoBehaviour {

	public float fadeLength;
	public float maxVolume = 1;
	bool doneFadingIn = false;
	AudioSource aSource;

	void Start () {
		aSource = GetComponent<AudioSource>();
		aSource.volume = 0;
	
	}
	
	void Update () {
		if (!doneFadingIn) {
			aSource.volume += Time.deltaTime / fadeLength * maxVolume;
			if ( aSource.volume >= maxVolume) {
				doneFadingIn = true;
			}
		}
	}
}
