/*
 * On a timer, plays a randomly chosen ambient clip while the player is within maximumRadius, or at
 * any distance when global is set. Each clip plays on a temporary object 999 units out in a random
 * horizontal direction, which is destroyed after the clip's length. Volume is scaled by how far
 * the player is between the two radii.
 */
using UnityEngine;
using System.Collections.Generic;

public class Soundscape : MonoBehaviour {
	
	GameObject player;
	List<int> alreadyPlayed = new List<int>();
	float timer;
	float volumeMultiplier;

	public bool global;
	public bool randomFrequency;
	public bool repeatable;
	public AudioClip[] ambientClips;
	public float minimumRadius = 3f;
	public float maximumRadius = 9f;
	public float maxVolume = 1f;
	public float soundFrequency = 7f;

	void OnDrawGizmosSelected ()
	{		
		Gizmos.color = new Color (1f, 1f, 0f, 0.3f);
		
		Gizmos.DrawWireSphere(transform.position, minimumRadius);
		Gizmos.DrawWireSphere(transform.position, maximumRadius);
		
		// These clamps keep minimumRadius at or below maximumRadius while the object is selected
		// in the editor.
		minimumRadius = Mathf.Clamp(minimumRadius, 0, maximumRadius);
		maximumRadius = Mathf.Clamp(maximumRadius, minimumRadius, 999);
	}

	void Start () {
		if ( ambientClips.Length == 0) {
			Debug.Log("You need ambient clips in this soundscape");
		}
		timer = soundFrequency;
		player = GameManager.Player;
	}


	Vector3 RandomPositionInCircle() {
		Vector2 randCircPos = Random.insideUnitCircle;
		// Normalizing the random point gives a direction. Only the y coordinate comes from this
		// object; x and z are measured from the world origin.
		randCircPos.Normalize();
		randCircPos *= 999f;
		return new Vector3(randCircPos.x, transform.position.y, randCircPos.y);
	}

	void spawnSound( int soundNumber ) {
		var tmpSound = new GameObject();
		Destroy(tmpSound, ambientClips[soundNumber].length);
		tmpSound.name = "soundscape sound";
		tmpSound.AddComponent<AudioSource>();
		AudioSource newAudioSource = tmpSound.GetComponent<AudioSource>();
		newAudioSource.clip = ambientClips[soundNumber];
		newAudioSource.dopplerLevel = 0f;
		newAudioSource.playOnAwake = false;
		newAudioSource.spatialBlend = 0.75f;
		newAudioSource.volume = Mathf.Clamp(Random.value, 0.2f, 1f) * volumeMultiplier * maxVolume;
		// Setting both distances to 9999 keeps the 999-unit placement from attenuating the sound
		// by distance.
		newAudioSource.maxDistance = 9999;
		newAudioSource.minDistance = 9999;
		tmpSound.transform.position = RandomPositionInCircle();
		newAudioSource.Play();
	}

	void Update () {	
		player = GameManager.Player;
		timer -= Time.deltaTime;
		Vector3 playerPos = player.transform.position;
		float dist = Vector3.Distance(playerPos, transform.position);
		
		//Outside of max radius
		if (dist > maximumRadius && !global) {						
			// Outside the radius, the timer just rewinds each time it expires, and no sound plays.
			if (timer < 0) {
				timer = soundFrequency;
			}			
		} else if (dist <= maximumRadius || global) {	
				float distToEdge = Mathf.Clamp(dist - minimumRadius, 0, 999);
			
			if (!global) {
				// For example, with radii 3 and 9 and a distance of 6: distToEdge is 3, 3/6 gives
				// 0.5, and the multiplier is 0.5. At 3 or closer it is 1, and at 9 it is 0.
				volumeMultiplier = Mathf.InverseLerp(1f, 0f, distToEdge / (maximumRadius - minimumRadius));
			} else {
				volumeMultiplier = 1;	
			}

			if (timer < 0) {				
				int randomSoundNumber = Random.Range(0, ambientClips.Length);
				if (randomFrequency) {
					// With soundFrequency 7, the next delay falls between 6 and 20 seconds.
					timer = soundFrequency - 1 + (soundFrequency * 2f) * Random.value;
				} else {
					timer = soundFrequency;
				}
				
				if ( !repeatable ) {
					// Once every clip index has played, the history clears. The pick is rerolled
					// until it finds an index not yet used.
					if ( alreadyPlayed.Count > ambientClips.Length - 1) {
						alreadyPlayed.Clear();
					}
					while ( alreadyPlayed.Contains(randomSoundNumber) )
					{
						randomSoundNumber = Random.Range(0, ambientClips.Length);
					}
					alreadyPlayed.Add(randomSoundNumber);
				} else {
					randomSoundNumber = Random.Range(0, ambientClips.Length);
				}
				spawnSound(randomSoundNumber);
			}			
		}			
	}
}
