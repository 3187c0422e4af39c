using UnityEngine;

/// <summary>
/// One shared instance of T: found in the scene, or made on a new object kept across scenes.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	private static T instance;

	public static T Instance
	{
		get {
			if(instance == null) {
				instance = (T)FindObjectOfType(typeof(T));
			}
			if(instance == null) {
				GameObject singleton = new GameObject(typeof(T).Name);
				instance = singleton.AddComponent<T>();
				DontDestroyOnLoad(singleton);
			}
			return instance;
		}
	}
}
