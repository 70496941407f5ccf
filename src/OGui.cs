/*
 * Runs a single global GUI manager. Static state holds a virtual screen of fixed Height and
 * derived Width, a matrix scaling it to real pixels, and the registered elements grouped by Depth.
 * Most static members call Init on first use, which creates a persistent main instance plus a
 * separate event-handler object. Each frame the main instance updates every element and moves
 * those whose Depth changed; on Repaint it applies the matrix and renders the lists in ascending
 * Depth. Factory methods build elements, register them and return them, and the coordinate helpers
 * convert between Unity's bottom-up pixels and top-down virtual units.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class OGui : MonoBehaviour {
	#region VARIABLES
	#region STATICS
	// Used for coordinate translation
	private static int height;
	private static int width;
	private static GUISkin skin = null;
	
	// Global settings
	private static OGuiSettings settings;
	private static bool initialized = false;
	#endregion
	
	#region NON-STATICS
	private static GameObject guiHolder;
	private static int screenWidth, screenHeight;
	private static Matrix4x4 guiTransform;
	/// <summary>
	/// Element lists keyed by Depth; SortedList enumerates keys in ascending order, which sets the
	/// draw order.
	/// </summary>
	private static SortedList<int, List<GuiObject>> guiElements;
	private static List<KeyValuePair<int, GuiObject>> changedObjects;
	private static List<KeyValuePair<int, List<GuiObject>>> removeOnAwake;
	private static OGui instance;
	/// <summary>
	/// True for the extra OGuiEvents component, which skips updating and drawing.
	/// </summary>
	private bool isEventHandler;
	#endregion
	#endregion
	
	#region ACCESSORS
	public static GUISkin Skin {
		get {
			if (!OGui.initialized) {
				OGui.Init();
			}
			return OGui.skin;
		}
		set {
			if (!OGui.initialized) {
				OGui.Init();
			}
			OGui.skin = value;
		}
	}
	
	public static Int32 Height {
		get {
			if (!OGui.initialized) {
				OGui.Init();
			}
			return OGui.height;
		}
		// Changing the virtual height recomputes the width, the matrix and every element's screen
		// anchor.
		set {
			if (!OGui.initialized) {
				OGui.Init();
			}
			OGui.height = value;
			updateScreen();
		}
	}
	
	public static Int32 Width {
		get {
			if (!OGui.initialized) {
				OGui.Init();
			} 
			return OGui.width;
		}
	}
	
	public static OGuiSettings Settings {
		get {
			if (!OGui.initialized) {
				OGui.Init();
			}
			return OGui.settings;
		}
	}
	#endregion

	#region INIT
	/// <summary>
	/// Sets initialized first because the getters read below, such as Height, would otherwise call
	/// Init again. Any existing OGui objects are destroyed before the two new ones are created.
	/// </summary>
	private static void Init() {
		OGui.initialized = true;
		if (instance != null) {
			UnityEngine.Object.Destroy(instance);
			instance = null;
		}
		UnityEngine.Object[] ogui = UnityEngine.Object.FindObjectsOfType(typeof(OGui));
		foreach(var item in ogui) {
			UnityEngine.Object.Destroy((item as OGui).gameObject);
		}
		// Falls back to a height of 1080 with top-left anchors when no settings asset is found.
		OGui.settings = Resources.Load("OGUI/OGuiSettings") as OGuiSettings;
		if (OGui.settings == null) {
			Debug.LogWarning("No OGuiSettings object found. Using hard-coded defaults (open the OGuiSettings window to restore this object).");
			OGui.settings = ScriptableObject.CreateInstance<OGuiSettings>();
			OGui.settings.DefaultHeight = 1080;
			OGui.settings.DefaultLocalAnchor = GuiObject.Anchor.TopLeft;
			OGui.settings.DefaultScreenAnchor = GuiObject.Anchor.TopLeft;
			OGui.settings.DefaultSkin = Resources.Load("OGui/DefaultSkin") as GUISkin;
		}
		
		
		var GuiEvents = new GameObject("OGuiEvents");
		
		var OGuiInstance = GuiEvents.AddComponent<OGui>();
		OGuiInstance.isEventHandler = true;
		
		OGui.guiHolder = new GameObject("OGui");
		OGui.instance = OGui.guiHolder.AddComponent<OGui>();
		OGui.instance.useGUILayout = false;
		// DontDestroyOnLoad keeps the main instance across scene loads.
		UnityEngine.Object.DontDestroyOnLoad(OGui.instance);
		
		OGui.skin = OGui.settings.DefaultSkin; 
		OGui.guiElements = new SortedList<Int32, List<GuiObject>>();
		OGui.removeOnAwake = new List<KeyValuePair<int, List<GuiObject>>>();
		OGui.changedObjects = new List<KeyValuePair<int, GuiObject>>();
		OGui.screenWidth = Screen.width;
		OGui.screenHeight = Screen.height;
		OGui.height = OGui.settings.DefaultHeight;
		// Width keeps the screen's aspect ratio: a 1920x1200 screen with height 1080 gives
		// 1920*1080/1200 = 1728. The matrix scales by Screen.height/Height, here 1200/1080, so
		// virtual units fill the real screen.
		OGui.width = (int)((float)(Screen.width * OGui.height) / (float)Screen.height);
		OGui.guiTransform = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((float)Screen.height / (float)OGui.Height, (float)Screen.height / (float)OGui.Height, 1));
	}
	#endregion
	
	#region STATIC_METHODS
	/// <summary>
	/// Adds the element to the list for its current Depth and creates that list on first use;
	/// pending removals are flushed first. Registering the same element twice adds it twice.
	/// </summary>
	public static void Register(GuiObject element) {
		if (!OGui.initialized) {
			OGui.Init();
		}
		if (OGui.removeOnAwake.Count > 0) {
			removeHangingElements();
		}
		if (!OGui.guiElements.ContainsKey(element.Depth)) {
			OGui.guiElements.Add(element.Depth, new List<GuiObject>());
		}
		OGui.guiElements[element.Depth].Add(element);
	}
	
	/// <summary>
	/// Looks up the list for the element's current Depth; the indexer throws KeyNotFoundException
	/// if no list exists for that depth.
	/// </summary>
	public static void Remove(GuiObject element) {
		if (!OGui.initialized) {
			OGui.Init();
		}
		OGui.guiElements[element.Depth].Remove(element);
	}

	public static OGui GetInstance() {
		return OGui.instance;
	}
	#endregion
	
	#region INTERNAL_METHODS
	private void Update() {
		if (!this.isEventHandler) {
			UpdateScreen();
			UpdateObjects();
		}
	}
	
	/// <summary>
	/// Polls the real screen size each frame and rebuilds only when it has changed.
	/// </summary>
	private void UpdateScreen() {
		if (Screen.width != OGui.screenWidth || Screen.height != OGui.screenHeight) {
			updateScreen();
		}
	}
	
	private static void updateScreen() {
		OGui.screenWidth = Screen.width;
		OGui.screenHeight = Screen.height;
		OGui.width = (int)((float)(Screen.width * OGui.Height) / (float)Screen.height);
		OGui.guiTransform = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, new Vector3((float)Screen.height / (float)OGui.Height, (float)Screen.height / (float)OGui.Height, 1));
		// Reassigning ScreenAnchor recomputes each element's offset against the new Width and
		// Height.
		foreach (var depth in OGui.guiElements.Values) {
			foreach (var item in depth) {
				item.ScreenAnchor = item.ScreenAnchor;
			}
		}
	}
	
	/// <summary>
	/// Elements are updated from last to first within each depth. Depth changes are collected
	/// rather than applied at once, because moving an element between lists would modify the
	/// collections being enumerated and throw. The collected elements are then removed from their
	/// old list and registered under their new Depth.
	/// </summary>
	private void UpdateObjects() {
		Int32 count; //Tracks element count per depth
		
		//Collect each item whose depth has changed
		foreach (var depth in OGui.guiElements.Keys) {
			var gui = OGui.guiElements[depth];
			count = gui.Count;
			for (Int32 i = count - 1; i >= 0; --i) {
				gui[i].Update();
				if (gui[i].Depth != depth) {
					OGui.changedObjects.Add(new KeyValuePair<Int32, GuiObject>(depth, gui[i]));
				}
			}
		}
		
		//Re-register element if it has changed depth
		foreach (KeyValuePair<Int32, GuiObject> item in OGui.changedObjects) {
			OGui.guiElements[item.Key].Remove(item.Value);
			OGui.Register(item.Value);
		}
		
		//Clear list for next update instance
		OGui.changedObjects.Clear();
	}
	
	private void OnGUI() {
		// In IMGUI a lower GUI.depth draws on top, so this high value keeps these elements beneath
		// other OnGUI scripts.
		GUI.depth = int.MaxValue - 100;
		// Only the main instance draws, on Repaint; input comes from Input polling in GuiSelectable.
		if (!this.isEventHandler && Event.current.type == EventType.Repaint) {
			GUI.matrix = OGui.guiTransform;
			Render();
		}
	}
	
	private void Render() {
		foreach (var depth in OGui.guiElements.Values) {
			foreach (var item in depth) {
				item.Render();
			}
		}
	}
	
	/// <summary>
	/// The event-handler object is not kept across loads, so the main instance creates a new one
	/// after each scene load.
	/// </summary>
	private void OnLevelWasLoaded() {
		if (!this.isEventHandler) {
			var GuiEvents = new GameObject("OGuiEvents");
			
			var OGuiInstance = GuiEvents.AddComponent<OGui>();
			OGuiInstance.isEventHandler = true;
		}
	}
	
	/// <summary>
	/// Clears the shared static registry, whichever OGui component is being destroyed.
	/// </summary>
	private void OnDestroy() {
		//Remove dead refs.
		OGui.guiElements.Clear();
	}
	
	/// <summary>
	/// Removes each listed element from the list for its recorded depth, then empties the pending
	/// list.
	/// </summary>
	private static void removeHangingElements() {
		foreach (var depth in OGui.removeOnAwake) {
			foreach (var item in depth.Value) {
				OGui.guiElements[depth.Key].Remove(item);
			}
		}
		OGui.removeOnAwake.Clear();
	}
	
	private void OnApplicationQuit() {
		UnityEngine.Object.Destroy(this.gameObject);
	}
	
	/// <summary>
	/// Flips y from Unity's bottom-up pixels to top-down, then scales to virtual units. Example: on
	/// a 1920x1200 screen with Width 1728 and Height 1080, the mouse at (960,300) gives y 900 and
	/// then (864,810).
	/// </summary>
	public static Vector2 ScreenToGuiPoint(Vector2 screenPoint) {
		screenPoint.y = Screen.height - screenPoint.y;
		screenPoint.x *= (float)OGui.Width / (float)Screen.width;
		screenPoint.y *= (float)OGui.Height / (float)Screen.height;
		return screenPoint;
	}
	
	public static Vector2 ScreenToGuiPoint(Vector3 screenPoint) {
		screenPoint.y = Screen.height - screenPoint.y;
		screenPoint.x *= (float)OGui.Width / (float)Screen.width;
		screenPoint.y *= (float)OGui.Height / (float)Screen.height;
		return new Vector2(screenPoint.x, screenPoint.y);
	}
	
	/// <summary>
	/// Inverse of ScreenToGuiPoint: scales to pixels, then flips y back to bottom-up.
	/// </summary>
	public static Vector2 GuiToScreenPoint(Vector2 guiPoint) {
		guiPoint.x /= (float)OGui.Width / (float)Screen.width;
		guiPoint.y /= (float)OGui.Height / (float)Screen.height;
		guiPoint.y = Screen.height - guiPoint.y;
		return guiPoint;
	}
	#endregion
	
	#region GUI_CREATION_METHODS
	/// <summary>
	/// Each factory makes sure OGui is initialized, builds the element, registers it so it is
	/// updated and drawn, and returns it; the overloads without a style use the current skin's
	/// matching style.
	/// </summary>
	public static GuiButton Button(Vector2 size, Vector2 position, GUIStyle style) {
		if (!OGui.initialized) {
			OGui.Init();
		}
		var button = new GuiButton(size, position, style);
		
		OGui.Register(button);
		
		return button;
	}
	
	public static GuiButton Button(Vector2 size, Vector2 position) {
		return OGui.Button(size, position, OGui.Skin.button);
	}
	
	public static GuiButton Button(Vector2 size, Vector2 position, string text) {
		var button = OGui.Button(size, position);
		button.Text = text;
		return button;
	}

	public static GuiButton Button(Vector2 size, Vector2 position, string text, GUIStyle style) {
		var button = OGui.Button(size, position, style);
		button.Text = text;
		return button;
	}
	
	public static GuiLabel Label(Vector2 size, Vector2 position, string text, GUIStyle style) {
		if (!OGui.initialized) {
			OGui.Init();
		}
		var label = new GuiLabel(size, position, style);
		label.Text = text;
		
		OGui.Register(label);
		
		return label;
	}
	
	public static GuiLabel Label(Vector2 size, Vector2 position, string text) {
		return OGui.Label(size, position, text, OGui.Skin.label);
	}
	
	public static GuiImage Image(Vector2 size, Vector2 position, Texture2D image) {
		if (!OGui.initialized) {
			OGui.Init();
		}
		// Images are created with a null style.
		var images = new GuiImage(size, position, null);
		images.Image = image;
		
		OGui.Register(images);
		
		return images;
	}
	
	public static GuiBox Box(Vector2 size, Vector2 position, string text, GUIStyle style) {
		if (!OGui.initialized) {
			OGui.Init();
		}
		var box = new GuiBox(size, position, style);
		box.Text = text;
		
		OGui.Register(box);
		
		return box;
	}
	
	public static GuiBox Box(Vector2 size, Vector2 position, string text) {
		return OGui.Box(size, position, text, OGui.Skin.box);
	}
	#endregion
}

[Serializable]
public class OGuiSettings : ScriptableObject {
	public Int32 DefaultHeight;
	
	public GuiObject.Anchor DefaultScreenAnchor;
	public GuiObject.Anchor DefaultLocalAnchor;
	
	public GUISkin DefaultSkin;
}
