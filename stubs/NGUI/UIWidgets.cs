// Stands in for NGUI's widgets and panel: UIWidget (color, alpha), UISprite (atlas, spriteName),
// UIAtlas and UISpriteData, UITexture (mainTexture), UILabel (text) and UIPanel (SetRect). Nothing is drawn:
// they hold what the scripts set, for the scripts and the host to read back.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;

	public float alpha
	{
		get { return color.a; }
		set { color.a = value; }
	}

	// Nothing is drawn and no caller reads a widget's size, so there is nothing to fit.
	public void MakePixelPerfect()
	{
	}
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();
}

public class UISpriteData
{
	public string name;
}

public class UITexture : UIWidget
{
	public Texture mainTexture;
}

public class UILabel : UIWidget
{
	public string text;
}

public class UIPanel : MonoBehaviour
{
	// The last SetRect: x, y, width, height as passed.
	public float rectX, rectY, rectWidth, rectHeight;

	public void SetRect(float x, float y, float width, float height)
	{
		rectX = x;
		rectY = y;
		rectWidth = width;
		rectHeight = height;
	}
}
