using UnityEngine;
/// <summary>
/// Returns the first instance found in the scene, or creates a persistent one if none exists.
/// </summary>
public class Singleton<T> : MonoBehaviour where T : MonoBehaviour {

	private static object _lock = new object();

	private static bool applicationIsQuitting = false;
	private static T _instance;

	public static T Instance {
		get {
			if (applicationIsQuitting == true) {
				return null;
			}

			lock(_lock) {
				if (_instance == null) {
					_instance = (T)FindObjectOfType(typeof(T));

					// With duplicates present it returns one of them without creating another;
					// which one is not defined.
					if (FindObjectsOfType(typeof(T)).Length > 1) {
						return _instance;
					}

					if (_instance == null) {
						GameObject singleton = new GameObject();
						_instance = singleton.AddComponent<T>();
						singleton.name = "(singleton) "+ typeof(T).ToString();
						DontDestroyOnLoad(singleton);
					}
				}

				return _instance;
			}
		}
	}

	public void OnApplicationQuit()
	{
		// From quit on, Instance returns null, so that no object destroyed after it makes a new one.
		applicationIsQuitting = true;
	}
}
