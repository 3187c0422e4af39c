using UnityEngine;

/// <summary>
/// Reload demo content
/// </summary>
[AddComponentMenu("2D Toolkit/Demo/tk2dDemoReloadController")]
public class tk2dDemoReloadController : MonoBehaviour {
	/// <summary>
	/// Loads the active scene again by index, discarding its current state.
	/// </summary>
	void Reload() {
		Application.LoadLevel(Application.loadedLevel);
	}
}
