using UnityEngine;

public static class Audio {

	/// <summary>
	/// Plays the clip once on an object of its own at that volume and stereo pan; the object is removed
	/// when the clip has played.
	/// </summary>
	public static void PlaySound(AudioClip clip, float volume, float pan = 0) {
		GameObject sound = new GameObject(clip.name);
		AudioSource source = sound.AddComponent<AudioSource>();
		source.clip = clip;
		source.volume = volume;
		source.panStereo = pan;
		source.Play();
		Object.Destroy(sound, clip.length);
	}
}
