using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The first instance becomes Singleton. One-shots play through speaker, and each looped clip gets
/// its own AudioSource on this object, keyed by clip name.
/// </summary>
public class AudioHandler : MonoBehaviour {

	public static AudioHandler Singleton;

	public AudioSource speaker;

	//Create dictionary of names of clips (as Keys) and audio sources (as values)
	public Dictionary<string, AudioSource> loopedClipsDict;


	//EXAMPLES OF TWO TYPES OF SOUNDS

	//Example of a short clip played whenever something is required
	public AudioClip exampleSoundOne;
	//Example of a looped clip which plays until it is told to stop
	public AudioClip exampleSoundTwo;

	private void Start() {
		Init ();
	}
	
	public void Init() {
		// Later instances are left unset, with a null loopedClipsDict and speaker settings
		// untouched.
		if (Singleton == null) {
			Singleton = this;
			speaker = GetComponent<AudioSource>();
			speaker.volume = GlobalData.masterVolume;
			speaker.mute = GlobalData.mute;
			loopedClipsDict = new Dictionary<string, AudioSource>();
		}		
	}

	/// <summary>
	/// The source is found by clip name, so a different clip with the same name replays the first
	/// clip's source.
	/// </summary>
	private void PlayLoopedAudio(AudioClip loopedClip){

		if (ClipExists (loopedClip)) {
			loopedClipsDict [loopedClip.name].Play ();

		} else {

			AudioSource newLoopedAudioSource = gameObject.AddComponent<AudioSource>();
			loopedClipsDict.Add (loopedClip.name, newLoopedAudioSource);
			newLoopedAudioSource.clip = loopedClip;
			newLoopedAudioSource.loop = true;
			// Volume and mute are copied from GlobalData only when the source is created;
			// afterwards only SetMute changes them.
			newLoopedAudioSource.volume = GlobalData.masterVolume;
			newLoopedAudioSource.mute = GlobalData.mute;
			newLoopedAudioSource.Play ();
		}

	}

	/// <summary>
	/// Stopping a clip that never played does nothing.
	/// </summary>
	private void StopLoopedAudio(AudioClip loopedClip){
		
		if (ClipExists (loopedClip)) {
			loopedClipsDict[loopedClip.name].Stop();
		}
		
	}

	private bool ClipExists(AudioClip clip){
		bool doesExist = false;
		
		if (loopedClipsDict.ContainsKey (clip.name)) {
			doesExist = true;				
			}

		return doesExist;
		
	}

	//EXAMPLES OF INVOKING THE ABOVE SOUNDHANDLING FUNCTIONS

	public void PlayExampleSoundOne () {
		speaker.PlayOneShot(exampleSoundOne);
	}

	public void PlayLoopedExampleSoundTwo () {
		PlayLoopedAudio (exampleSoundTwo);
	}

	public void EndLoopedExampleSoundTwo () {
		StopLoopedAudio (exampleSoundTwo);
	}


	/// <summary>
	/// Storing the setting in GlobalData makes looped sources created later start muted too.
	/// TemporaryMuteVolume changes only existing sources.
	/// </summary>
	public void MuteVolume (bool muteOn) {
		SetMute (muteOn);
		GlobalData.mute = muteOn;
	}

	public void TemporaryMuteVolume (bool muteOn) {
		SetMute (muteOn);
	}

	private void SetVolume (float volume) {
		// GetComponentsInChildren includes this object's own sources, so speaker and every looped
		// source are covered.
		AudioSource[] sources = GetComponentsInChildren<AudioSource>();
		
		for (int i = 0; i < sources.Length; i++) {
			sources[i].volume = volume;
		}
	}
	
	private void SetMute (bool on) { //this is called to mute all sounds
		AudioSource[] sources = GetComponentsInChildren<AudioSource>();
		
		for (int i = 0; i < sources.Length; i++) {
			sources[i].mute = on;
		}
	}


}
