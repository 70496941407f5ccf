/*
 * Escape logs and, when gameOverMenu names a scene, loads it; an empty or null name only logs.
 */
using UnityEngine;

public class PauseMenu : MonoBehaviour {

	public string gameOverMenu;
	
	void Start () {
	
	}
	
	void Update () {
	
		//FOR LEVELS
		if (Input.GetKeyDown(KeyCode.Escape)) {
			GameOver();
		}
		
	}
	
	void GameOver () {		
		Debug.Log("game Over :" + gameOverMenu);
		if (!string.IsNullOrEmpty(gameOverMenu)) {
			Application.LoadLevel(gameOverMenu);
		}
	}
	
	
	
}
