// A small working replacement for NGUI 2's widgets (UIWidget, UISprite, UITexture, UILabel) and UIAtlas: they hold what they show; MakePixelPerfect sizes them, as localScale, from the sprite or texture.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha { get { return color.a; } set { color.a = Mathf.Clamp01(value); } }

	public virtual void MakePixelPerfect() { }
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;

	public override void MakePixelPerfect()
	{
		UIAtlas.Sprite sprite = atlas != null ? atlas.spriteList.Find(s => s.name == spriteName) : null;
		if (sprite != null)
			transform.localScale = new Vector3(sprite.outer.width, sprite.outer.height, 1f);
	}
}

public class UITexture : UIWidget
{
	public Texture mainTexture;

	public override void MakePixelPerfect()
	{
		if (mainTexture != null)
			transform.localScale = new Vector3(mainTexture.width, mainTexture.height, 1f);
	}
}

public class UILabel : UIWidget
{
	public string text = "";
}

public class UIAtlas : MonoBehaviour
{
	public class Sprite
	{
		public string name;
		public Rect outer;
	}

	public List<Sprite> spriteList = new List<Sprite>();
}
