// A small working replacement for NGUI 2's button and input scripts: UIImageButton, UIButtonSound, UIEventListener, UIDragPanelContents, UIScrollBar, UIInput and UIRoot.
using UnityEngine;

public class UIImageButton : MonoBehaviour
{
	public UISprite target;
	public string normalSprite, hoverSprite, pressedSprite;

	void OnHover(bool isOver)
	{
		if (enabled && target != null)
			target.spriteName = isOver ? hoverSprite : normalSprite;
	}

	void OnPress(bool pressed)
	{
		if (enabled && target != null)
			target.spriteName = pressed ? pressedSprite : normalSprite;
	}
}

// Plays nothing here: it only holds when it would
public class UIButtonSound : MonoBehaviour
{
	public enum Trigger { OnClick, OnPress }

	public Trigger trigger = Trigger.OnClick;
}

public class UIEventListener : MonoBehaviour
{
	public delegate void VoidDelegate(GameObject go);
	public delegate void BoolDelegate(GameObject go, bool state);
	public delegate void VectorDelegate(GameObject go, Vector2 delta);

	public VoidDelegate onClick;
	public BoolDelegate onPress, onHover;
	public VectorDelegate onDrag;

	void OnClick() { if (onClick != null) onClick(gameObject); }
	void OnPress(bool pressed) { if (onPress != null) onPress(gameObject, pressed); }
	void OnHover(bool isOver) { if (onHover != null) onHover(gameObject, isOver); }
	void OnDrag(Vector2 delta) { if (onDrag != null) onDrag(gameObject, delta); }

	public static UIEventListener Get(GameObject go)
	{
		UIEventListener listener = go.GetComponent<UIEventListener>();
		return listener != null ? listener : go.AddComponent<UIEventListener>();
	}
}

// Hands the press and drag of what it is on to the draggable panel above it
public class UIDragPanelContents : MonoBehaviour
{
	public UIDraggablePanel draggablePanel;

	UIDraggablePanel panel
	{
		get
		{
			for (Transform t = transform; draggablePanel == null && t != null; t = t.parent)
				draggablePanel = t.GetComponent<UIDraggablePanel>();
			return draggablePanel;
		}
	}

	void OnPress(bool pressed) { if (enabled && panel != null) panel.Press(pressed); }
	void OnDrag(Vector2 delta) { if (enabled && panel != null) panel.Drag(delta); }
}

public class UIScrollBar : MonoBehaviour
{
	public UISprite background;
}

// Each typed character goes through the validator; the label shows the text
public class UIInput : MonoBehaviour
{
	public delegate char Validator(string currentText, char nextChar);

	public Validator validator;
	public UILabel label;
	string _text = "";

	public string text
	{
		get { return _text; }
		set
		{
			_text = value;
			if (label != null)
				label.text = value;
		}
	}

	void OnInput(string input)
	{
		foreach (char c in input)
		{
			char next = validator != null ? validator(_text, c) : c;
			if (next != '\0')
				text = _text + next;
		}
	}
}

public class UIRoot : MonoBehaviour { }
