// Stand-in for 2D Toolkit (not its code): sprites, text meshes, sprite collections and the button,
// as the game's scripts use them. Nothing is drawn: a sprite holds what the code sets (sprite name,
// colour, flips) and has the MeshRenderer that the code shows and hides.
using System.Collections.Generic;
using UnityEngine;

[RequireComponent(typeof(MeshRenderer))]
public abstract class tk2dBaseSprite : MonoBehaviour
{
	public Color color = Color.white;
	public bool FlipX;
	public bool FlipY;
	// the sprite last set by name (null after one set by id)
	public string spriteName;

	// there is no collection data to look the name up in, so every name is taken
	public bool SetSprite(string name)
	{
		spriteName = name;
		return true;
	}

	public void SetSprite(int id)
	{
		spriteName = null;
	}
}

public class tk2dSprite : tk2dBaseSprite { }

[RequireComponent(typeof(MeshRenderer))]
public class tk2dTextMesh : MonoBehaviour
{
	public string text = "";
	public Color color = Color.white;

	// builds the mesh from text and colour in 2D Toolkit; here they are simply held
	public void Commit() { }
}

// a collection holds no sprite data here: a name gets the next id the first time it is asked for,
// and the same id after that
public class tk2dSpriteCollectionData : MonoBehaviour
{
	readonly List<string> mNames = new List<string>();

	public int GetSpriteIdByName(string name)
	{
		int id = mNames.IndexOf(name);
		if (id < 0)
		{
			mNames.Add(name);
			id = mNames.Count - 1;
		}
		return id;
	}
}

// There is no input here: a test clicks the button with OnClick (the stand-in's own entry), which
// sends messageName to targetObject unless the button is disabled. Its object shows a sprite, so it
// has a MeshRenderer.
[RequireComponent(typeof(MeshRenderer))]
public class tk2dButton : MonoBehaviour
{
	public GameObject targetObject;
	public string messageName = "";
	public string buttonDownSprite;
	public string buttonUpSprite;
	public string buttonPressedSprite;

	public void OnClick()
	{
		if (!enabled || !gameObject.activeInHierarchy) return;
		if (targetObject != null && !string.IsNullOrEmpty(messageName)) targetObject.SendMessage(messageName);
	}
}
