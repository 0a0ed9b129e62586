/*
 * Trigger that swaps the clips in footstepSounds when an object tagged Player enters: concrete
 * picks newFootsteps, otherwise defaultFootsteps.
 */
using UnityEngine;

public class footstepVolume : MonoBehaviour {

    public bool concrete = true;
    public AudioClip[] defaultFootsteps;
    public AudioClip[] newFootsteps;
	void Start () {
	
	}

    void OnTriggerEnter(Collider other) {
        if (other.gameObject.tag == "Player") {
            if (concrete) {
                other.gameObject.GetComponent<footstepSounds>().footsteps = newFootsteps;
            }
            else {
                other.gameObject.GetComponent<footstepSounds>().footsteps = defaultFootsteps;

            }
        }
    }
}
