/*
 * Holds one public GUIStyle and has no behaviour of its own.
 */
using UnityEngine;

public class transparentStyle : MonoBehaviour {

	public GUIStyle myGUIStyle;
	
}
