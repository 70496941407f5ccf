/*
 * On start, leaves any network session and sizes the background rectangle to the full screen;
 * Update and OnGUI do nothing.
 */
using UnityEngine;

public class GameOver : MonoBehaviour 
{
	public string goToLevel;
	public Texture2D tombstone;
	public Rect tombRect; 
	public float tombX;
	public float tombY;
	public float xSizeMod;
	public float ySizeMod;

	public Texture2D grey;
	public Rect background;
	public GUIStyle myGUIStyle;

	void Start () 
	{
		Network.Disconnect();
		background = new Rect(0, 0, Screen.width, Screen.height);
	}
	
	// Update is called once per frame
	void Update () 
	{
	}

	void OnGUI()
	{
	}
}
