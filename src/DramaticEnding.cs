/*
 * Runs the end-of-match sequence on a player object. BeginingOfTheEnd retargets the multiplayer
 * camera onto it, picks the monster-won or investigators-won branch from GlobalData.winner, sets
 * the banner text and plays a sound. Update then counts the ending timer down; below five seconds
 * it either spawns the death effect and hides the renderer or only marks the effect spent, with
 * the server spawning the matching music object. Below zero it loads the GameOver level once.
 */
using UnityEngine;

public class DramaticEnding : MonoBehaviour {
	
	string endingText = string.Empty;
	public GameObject deathEffect;
	public AudioClip victorySound;
	public AudioClip defeatSound;
	public string monsterName;
	
	/// <summary>
	/// Seconds from BeginingOfTheEnd to the level switch; the effects fire at the 5 second mark.
	/// </summary>
	float endingTimer = 10;
	bool ending = false;
	bool monsterWon = false;
	
	Player player;
	bool effectSpent = false;
	bool loadingNext = false;
	public GUIStyle myGUIStyle;
	
	public GameObject defeatMusic;
	public GameObject victoryMusic;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () 
	{
		if(ending)
		{
			endingTimer -= Time.deltaTime;
			
			if(endingTimer < 5 && !effectSpent)
			{
				if(!monsterWon)
				{
					player.DisableStunVisual();
					Instantiate(deathEffect, transform.position, Quaternion.identity);
					renderer.enabled = false;
					effectSpent = true;
					if(Network.isServer)
					{
						Instantiate(victoryMusic);
					}
				}else
				{
					if(Network.isServer)
					{
						Instantiate(defeatMusic);
					}
					effectSpent = true;
				}
			}
		}
		
		
		// The timer falls only while ending, so this cannot fire before BeginingOfTheEnd. The
		// level switch starts once.
		if(endingTimer < 0 && !loadingNext)
			LoadNext();
		
	}
	
	void OnGUI()
	{
			// Drawn every frame; endingText stays empty until one of the branches sets it.
			GUI.Label(new Rect(0,300,Screen.width,100), endingText, myGUIStyle);
	}
	
	//sets up the death like effects
	public void BeginingOfTheEnd()
	{
		// Guards against repeat calls, so the camera retarget and sounds happen only once.
		if(!ending)
		{
			MultiplayerCamera mCam = GlobalData.Get(GlobalData.Tags.MultiplayerCamera).GetComponent<MultiplayerCamera>();
			player = GetComponent<Player>();
			mCam.RetargetCamera(transform, player.GetPlayerId());
			ending = true;
			
			// Only the exact string "The Monster" counts as a monster win; anything else,
			// including the default "Nobody", takes the defeat branch.
			if(GlobalData.winner == "The Monster")
			{
				Victory();
			}else
			{
				Defeate();
			}
	
		}
		
	}
	
	void Victory()
	{
		endingText = monsterName + " Wins!";
		GameObject redGlow = transform.FindChild("sightlight").gameObject;
		redGlow.SetActive(true);
		monsterWon = true;
		MusicHandler.StopMusic();
		
		audio.PlayOneShot(victorySound);

	}
	
	
	void Defeate()
	{
		endingText = "The Investigators Win!";
		GameObject redGlow = transform.FindChild("sightlight").gameObject;
		redGlow.SetActive(true);
		monsterWon = false;
		MusicHandler.StopMusic();
		
		audio.PlayOneShot(defeatSound);
		
		//immobilizes the monster for 10 seconds.
		HealthHandler.PlayerStunned( GlobalData.GetMonster() , 10f);
	}
	
	//load the game over level
	void LoadNext()
	{
		// Set before the coroutine starts, because the timer stays below zero on later frames and
		// would otherwise start the switch again.
		loadingNext = true;
		StartCoroutine(TransitionGUI.SwitchLevel("GameOver", true));
	}
	
	
}
