// Stand-in for NGUI (not its code): the button, slider, grid and drag panel components and
// NGUITools.AddChild. There is no input here: a test clicks a button with its OnClick, the
// message that NGUI sends to a clicked object.
using UnityEngine;

// the tinting button; it holds nothing the game reads
public class UIButton : MonoBehaviour { }

// on a click, sends functionName to target (to its own object when target is not set)
public class UIButtonMessage : MonoBehaviour
{
	public GameObject target;
	public string functionName;

	public void OnClick()
	{
		if (!enabled || !gameObject.activeInHierarchy || string.IsNullOrEmpty(functionName)) return;
		GameObject receiver = target != null ? target : gameObject;
		receiver.SendMessage(functionName, gameObject);
	}
}

public class UISlider : MonoBehaviour
{
	public float sliderValue = 1f;
}

// holds the flag that asks for the children to be laid out again; nothing is laid out here
public class UIGrid : MonoBehaviour
{
	public bool repositionNow;
}

// holds the drag scale (0 on an axis locks it); nothing scrolls here, so there is no offset to reset
public class UIDraggablePanel : MonoBehaviour
{
	public Vector3 scale = Vector3.one;

	public void ResetPosition() { }
}

public static class NGUITools
{
	// a copy of prefab under parent, at the parent's origin with no rotation and scale 1
	public static GameObject AddChild(GameObject parent, GameObject prefab)
	{
		GameObject go = Object.Instantiate(prefab);
		if (parent != null) go.transform.SetParent(parent.transform, false);
		go.transform.localPosition = Vector3.zero;
		go.transform.localRotation = Quaternion.identity;
		go.transform.localScale = Vector3.one;
		return go;
	}
}
