using UnityEngine;

/// <summary>
/// Small helpers on game objects.
/// </summary>
public static class ObjectTools
{
	/// <summary>
	/// Shows or hides every renderer under _obj, its own included, inactive children too, so a
	/// panel can be hidden without deactivating its scripts.
	/// </summary>
	public static void Show_ChildRenderer(GameObject _obj, bool _isShow)
	{
		if (_obj == null)
			return;

		foreach (Renderer r in _obj.GetComponentsInChildren<Renderer>(true)) {
			r.enabled = _isShow;
		}
	}
}
