using UnityEngine;

/// <summary>
/// Loads the scenes by name and tells ModeManager which one is loaded. Scene names match the enum.
/// </summary>
public class SceneHandler : MonoBehaviour {

	public enum Scenes {
		Initialization,
		MainMenu
	}

	private Scenes requestedScene;

	public void Init () {
		requestedScene = Scenes.Initialization;
	}

	public void LoadScene (Scenes scene) {
		requestedScene = scene;
		Application.LoadLevel(scene.ToString());
	}

	/// <summary>
	/// True once the level last asked for is the loaded one.
	/// </summary>
	public bool LevelLoadCheckComplete () {
		return Application.loadedLevelName == requestedScene.ToString();
	}

	public bool SceneLoaded (Scenes scene) {
		return Application.loadedLevelName == scene.ToString();
	}
}
