using UnityEngine;

public class AudioManager : MonoBehaviour {
	public void Play(AudioClip clip) {
		Play(clip, transform.position, 1f);
	}

	// Plays the clip through this object's AudioSource, placed at the position.
	public void Play(AudioClip clip, Vector3 position, float volume) {
		AudioSource source = GetComponent<AudioSource>();
		if (source == null) {
			source = gameObject.AddComponent<AudioSource>();
		}
		transform.position = position;
		source.volume = volume;
		source.clip = clip;
		source.Play();
	}
}
