/*
 * Init copies this component's AudioSource and two win clips into static fields, so the static
 * methods can change the music from anywhere. Init must run before any of them is called. The
 * starting music and both win clips play only on the server, while NewClip and StopMusic act on
 * whichever peer calls them.
 */
using UnityEngine;

public class MusicHandler : MonoBehaviour {
	public AudioClip investigator;
	public AudioClip monster;
	static AudioClip investigatorWin;
	static AudioClip monsterWin;
	static AudioSource source;

	public void Init () {
		if(Network.isServer) {
			audio.Play ();
		}

		source = audio;
		investigatorWin = investigator;
		monsterWin = monster;
	}

	public static void InvestigatorsWin(){
		Debug.Log("Playing Investigator win sound");
		if(Network.isServer) {
			NewClip (investigatorWin);	
		}
	}	

	public static void MonsterWin(){
		if(Network.isServer) {
			NewClip (monsterWin);	
		}
	}

	public static void NewClip(AudioClip newclip){
		source.clip = newclip;
		source.Play ();
	}

	public static void StopMusic(){
		source.Stop ();
	}
}
