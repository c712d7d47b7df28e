/*
 * Plays scene audio through the main camera. The background uses the camera's existing
 * AudioSource, with a day or night clip. Each one-off cue gets a new AudioSource on the camera at
 * 0.75 volume, destroyed once the clip's length has passed.
 */
using UnityEngine;

public class SoundManager : MonoBehaviour {

	public Camera mainCamera;

	public AudioClip dayBackgroundClip;
	public AudioClip nightBackgroundClip;
	public AudioClip battleStartClip;
	public AudioClip winClip;
	public AudioClip loseClip;

	// Use this for initialization
	void Start () {
	
	}

	private void PlayTempSource(AudioClip clip){
		AudioSource source = GetAudioSource (clip);
		source.Play();
		Destroy (source, source.clip.length);
	}

	private AudioSource GetAudioSource(AudioClip clip){
	AudioSource source = mainCamera.gameObject.AddComponent<AudioSource>();
	source.clip = clip;
	source.playOnAwake = false;
	source.rolloffMode = AudioRolloffMode.Linear;
	source.loop = false;
	source.volume = 0.75f;
	return source;
	}

	public void PlayBackgroundSound(bool isDay){
		AudioClip c = null;
		if (isDay) {
			c = dayBackgroundClip;
		} else {
			c = nightBackgroundClip;
		}
		// Needs an AudioSource already on the camera; swapping the clip and calling Play restarts
		// playback from the start.
		mainCamera.audio.clip = c;
		mainCamera.audio.Play ();
	}

	public void PlayBattleStartSound(){
		PlayTempSource (battleStartClip);
	}

	public void PlayWinSound(){
		PlayTempSource (winClip);
	}

	public void PlayLoseSound(){
		PlayTempSource (loseClip);
	}

}
