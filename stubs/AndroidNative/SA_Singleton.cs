// Stand-in for the Android native plug-in (not its code): the singleton that its managers derive
// from. The game reaches a manager through SA_Singleton<T>.instance or .Instance (the same one).
using UnityEngine;

public class SA_Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
	static T s_instance;

	// the live manager: the one in the scene, else a new one on its own object kept across loads
	// (also after Engine.Reset, which destroys the objects and leaves their components)
	public static T instance
	{
		get
		{
			if (s_instance == null || s_instance.gameObject == null)
			{
				s_instance = FindObjectOfType(typeof(T)) as T;
				if (s_instance == null)
				{
					GameObject go = new GameObject(typeof(T).Name);
					DontDestroyOnLoad(go);
					s_instance = go.AddComponent<T>();
				}
			}
			return s_instance;
		}
	}

	public static T Instance { get { return instance; } }
}
