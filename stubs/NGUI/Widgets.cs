// Stand-in for NGUI (not its code): the widgets, atlas, font and panel that the game's scripts
// use. Nothing is drawn: a widget holds what the code sets (text, sprite name, atlas, colour, fill).
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
}

public class UISprite : UIWidget
{
	public enum Type { Simple, Sliced, Tiled }

	public UIAtlas atlas;
	public string spriteName;
	[SerializeField] float mFillAmount = 1f;

	// NGUI keeps the fill within 0..1
	public float fillAmount { get { return mFillAmount; } set { mFillAmount = Mathf.Clamp01(value); } }

	public virtual Type type { get { return Type.Simple; } }

	// the size comes from the sprite's art, which isn't here: nothing to do
	public void MakePixelPerfect() { }
}

public class UISlicedSprite : UISprite
{
	public override Type type { get { return Type.Sliced; } }
}

// an atlas holds no art here, so it has no list of its sprites: every name is taken as one of them
public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
	}

	// a record with that name; null only for no name
	public Sprite GetSprite(string name)
	{
		if (string.IsNullOrEmpty(name)) return null;
		return new Sprite { name = name };
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

// the texture shown is the material's when it has one
public class UITexture : UIWidget
{
	public Material material;
	[SerializeField] Texture mTexture;

	public Texture mainTexture
	{
		get { return material != null ? material.mainTexture : mTexture; }
		set
		{
			if (material != null) material.mainTexture = value;
			else mTexture = value;
		}
	}
}

public class UIFont : MonoBehaviour { }

public class UIPanel : MonoBehaviour { }
