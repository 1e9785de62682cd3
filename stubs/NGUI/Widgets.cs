// Stand-in for NGUI 3's widgets and controls: they keep what the scripts set (text, color, sprite,
// size, depth) and draw nothing.
using System.Collections.Generic;
using UnityEngine;

public class UIWidget : MonoBehaviour
{
	public Color color = Color.white;
	public int depth;
	public int width = 100;
	public int height = 100;

	public float alpha
	{
		get { return color.a; }
		set { color = new Color(color.r, color.g, color.b, value); }
	}

	public virtual void MakePixelPerfect()
	{
	}
}

public class UISpriteData
{
	public string name;
	public float x;
	public float y;
	public int width;
	public int height;
}

public class UISprite : UIWidget
{
	public UIAtlas atlas;
	public string spriteName;
	UISpriteData _sprite;

	/// <summary>The sprite's data: the one set here, or the atlas's by spriteName.</summary>
	public UISpriteData GetAtlasSprite()
	{
		if (_sprite != null && _sprite.name == spriteName) return _sprite;
		return atlas != null ? atlas.GetSprite(spriteName) : null;
	}

	public void SetAtlasSprite(UISpriteData sp)
	{
		_sprite = sp;
		if (sp != null) spriteName = sp.name;
	}

	/// <summary>Takes the size of the sprite's data.</summary>
	public override void MakePixelPerfect()
	{
		UISpriteData sp = GetAtlasSprite();
		if (sp == null) return;
		width = sp.width;
		height = sp.height;
	}
}

public class UILabel : UIWidget
{
	public string text = string.Empty;
}

public class UITexture : UIWidget
{
	public Rect uvRect = new Rect(0, 0, 1, 1);
}

public class UIAtlas : MonoBehaviour
{
	public List<UISpriteData> spriteList = new List<UISpriteData>();

	public UISpriteData GetSprite(string name)
	{
		return spriteList.Find(s => s.name == name);
	}

	/// <summary>The names that contain match, sorted.</summary>
	public BetterList<string> GetListOfSprites(string match)
	{
		BetterList<string> list = new BetterList<string>();
		List<string> names = spriteList.ConvertAll(s => s.name).FindAll(n => string.IsNullOrEmpty(match) || n.Contains(match));
		names.Sort(System.StringComparer.Ordinal);
		foreach (string n in names) list.Add(n);
		return list;
	}
}

public class BetterList<T>
{
	public T[] buffer = new T[0];
	public int size;

	public T this[int i]
	{
		get { return buffer[i]; }
		set { buffer[i] = value; }
	}

	public void Add(T item)
	{
		if (size == buffer.Length) System.Array.Resize(ref buffer, size == 0 ? 8 : size * 2);
		buffer[size++] = item;
	}
}

public class UIRoot : MonoBehaviour
{
	public int manualHeight = 720;
}

public class UIAnchor : MonoBehaviour
{
	public Vector2 relativeOffset;
}

public class UISlider : MonoBehaviour
{
	public float value;

	public float sliderValue
	{
		get { return value; }
		set { this.value = Mathf.Clamp(value, 0, 1); }
	}
}

public class UIToggle : MonoBehaviour
{
}

public class UIButtonColor : MonoBehaviour
{
	public enum State
	{
		Normal,
		Hover,
		Pressed,
		Disabled
	}

	public State state { get; private set; }

	public void SetState(State state, bool instant)
	{
		this.state = state;
	}
}

public class UIButton : UIButtonColor
{
}

public class UIButtonMessage : MonoBehaviour
{
}

/// <summary>The object under the pointer is the host's input.</summary>
public class UICamera : MonoBehaviour
{
	public static GameObject hoveredObject;
}
