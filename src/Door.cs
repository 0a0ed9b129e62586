using UnityEngine;

public class Door : MonoBehaviour {

	/// <summary>
	/// The door's own AudioSource holds the knock.
	/// </summary>
	public void Knock() {
		GetComponent<AudioSource>().Play();
	}
}
