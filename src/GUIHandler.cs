using UnityEngine;
using System.Collections.Generic;

public class GUIHandler : MonoBehaviour {
	
	/// <summary>
	/// Static and shared by all instances. Registering before Init throws, and calling Init again
	/// drops everything registered.
	/// </summary>
	private static List<GUIObject> guiObjects;
	
	public void Init () {

		guiObjects = new List<GUIObject>();
	}
	
	//called every frame
	private void OnGUI () {
		// Objects draw in registration order. Unity may call OnGUI several times per frame, once
		// per GUI event.
		for (int i = 0; i < guiObjects.Count; i++) {//whether to render (part of font rendering, only render if there is text)
			if (guiObjects[i].IsRendering()) {
				guiObjects[i].Render();
			}
		}
	}
		
	public static void RegisterGuiObject(GUIObject guiObject){
		guiObjects.Add(guiObject);
	}
	
	public static void UnregisterGuiObject(GUIObject guiObject){
		guiObjects.Remove(guiObject);
	}
	

}
