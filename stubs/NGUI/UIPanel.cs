// A small working replacement for NGUI 2's panels and grids: UIPanel and its clipping, UIGrid, SpringPanel and UIDraggablePanel (momentum each frame, kept within the bounds of the widgets under it).
using UnityEngine;

public class UIDrawCall
{
	public enum Clipping { None, SoftClip }
}

public class UIPanel : MonoBehaviour
{
	public UIDrawCall.Clipping clipping;
	// Centre x, y and width, height of the clipped area, in the panel's own space
	public Vector4 clipRange;

	// How far the panel must move for the widgets' bounds [min, max] to cover the clipped area, or, where they are smaller, to lie inside it
	public Vector3 CalculateConstrainOffset(Vector2 min, Vector2 max)
	{
		return new Vector3(Constrain(min.x, max.x, clipRange.x, clipRange.z), Constrain(min.y, max.y, clipRange.y, clipRange.w), 0f);
	}

	static float Constrain(float min, float max, float centre, float size)
	{
		float lo = centre - size * 0.5f, hi = centre + size * 0.5f;
		bool larger = max - min > size;
		if (larger ? lo < min : min < lo)
			return lo - min;
		if (larger ? hi > max : max > hi)
			return hi - max;
		return 0f;
	}
}

public class UIGrid : MonoBehaviour
{
	public enum Arrangement { Horizontal, Vertical }

	public Arrangement arrangement = Arrangement.Horizontal;
	public float cellWidth = 200f, cellHeight = 200f;
	public int maxPerLine;
	public bool hideInactive = true, repositionNow;
	// This project's own addition to NGUI: the layout that Reposition does
	public System.Action RepositionFunction;

	void Update()
	{
		if (repositionNow)
		{
			repositionNow = false;
			Reposition();
		}
	}

	public void Reposition()
	{
		if (RepositionFunction != null)
			RepositionFunction();
	}
}

// Moves a panel to its target over the frames
public class SpringPanel : MonoBehaviour
{
	public Vector3 target;
	public float strength = 10f;

	void Update()
	{
		Vector3 from = transform.localPosition;
		Vector3 to = Vector3.Lerp(from, target, strength * Time.deltaTime);
		if ((to - target).magnitude < 0.5f)
		{
			to = target;
			enabled = false;
		}
		UIDraggablePanel panel = GetComponent<UIDraggablePanel>();
		if (panel != null)
			panel.MoveRelative(to - from);
		else
			transform.localPosition = to;
	}

	public static SpringPanel Begin(GameObject go, Vector3 pos, float strength)
	{
		SpringPanel spring = go.GetComponent<SpringPanel>();
		if (spring == null)
			spring = go.AddComponent<SpringPanel>();
		spring.target = pos;
		spring.strength = strength;
		spring.enabled = true;
		return spring;
	}
}

public class UIDraggablePanel : MonoBehaviour
{
	public enum DragEffect { None, MomentumAndSpring }

	public DragEffect dragEffect = DragEffect.MomentumAndSpring;
	public bool restrictWithinPanel = true;
	public Vector3 scale = new Vector3(1f, 0f, 0f);
	public float momentumAmount = 35f;

	protected Transform mTrans;
	protected UIPanel mPanel;
	protected Plane mPlane;
	protected Vector3 mLastPos, mLastPress;
	protected bool mPressed, mShouldMove, mCalculatedBounds;
	protected Vector3 mMomentum = Vector3.zero;
	protected float mScroll;
	protected int mTouches;
	protected Bounds mBounds;

	void Awake()
	{
		mTrans = transform;
		mPanel = GetComponent<UIPanel>();
	}

	protected virtual void Start() { UpdateScrollbars(true); }

	// The widgets under the panel, in the panel's space
	public Bounds bounds
	{
		get
		{
			if (!mCalculatedBounds)
			{
				mCalculatedBounds = true;
				mBounds = new Bounds(Vector3.zero, Vector3.zero);
				bool first = true;
				foreach (UIWidget w in GetComponentsInChildren<UIWidget>())
				{
					for (int corner = 0; corner < 4; corner++)
					{
						Vector3 p = mTrans.InverseTransformPoint(w.transform.TransformPoint(new Vector3(corner % 2 - 0.5f, corner / 2 - 0.5f, 0f)));
						if (first)
							mBounds = new Bounds(p, Vector3.zero);
						else
							mBounds.Encapsulate(p);
						first = false;
					}
				}
			}
			return mBounds;
		}
	}

	public bool shouldMove
	{
		get
		{
			Vector3 size = bounds.size;
			return (scale.x != 0f && size.x > mPanel.clipRange.z) || (scale.y != 0f && size.y > mPanel.clipRange.w);
		}
	}

	public Vector3 currentMomentum { get { return mMomentum; } set { mMomentum = value; } }

	public virtual void Press(bool pressed) { mPressed = pressed; }

	public virtual void Drag(Vector2 delta) { }

	public virtual bool RestrictWithinBounds(bool instant)
	{
		Vector3 constraint = mPanel.CalculateConstrainOffset(bounds.min, bounds.max);
		if (constraint.magnitude <= 0.001f)
			return false;
		MoveRelative(constraint);
		return true;
	}

	protected void DisableSpring()
	{
		SpringPanel spring = GetComponent<SpringPanel>();
		if (spring != null)
			spring.enabled = false;
	}

	// The panel moves, and its clipped area the other way, so the window stays where it is on screen
	public void MoveRelative(Vector3 relative)
	{
		mTrans.localPosition += relative;
		Vector4 clip = mPanel.clipRange;
		clip.x -= relative.x;
		clip.y -= relative.y;
		mPanel.clipRange = clip;
	}

	public void MoveAbsolute(Vector3 absolute)
	{
		MoveRelative(mTrans.InverseTransformPoint(absolute) - mTrans.InverseTransformPoint(Vector3.zero));
	}

	// x and y from 0 (the start of the widgets) to 1 (their end)
	public void SetDragAmount(float x, float y, bool updateScrollbars)
	{
		Bounds b = bounds;
		Vector4 clip = mPanel.clipRange;
		float cx = Mathf.Lerp(b.min.x + clip.z * 0.5f, b.max.x - clip.z * 0.5f, x);
		float cy = Mathf.Lerp(b.max.y - clip.w * 0.5f, b.min.y + clip.w * 0.5f, y);
		MoveRelative(new Vector3(scale.x != 0f ? clip.x - cx : 0f, scale.y != 0f ? clip.y - cy : 0f, 0f));
	}

	public void ResetPosition()
	{
		mCalculatedBounds = false;
		SetDragAmount(0f, 0f, false);
	}

	// No scroll bars hang on the panels here: only the bounds are taken anew
	public void UpdateScrollbars(bool recalculateBounds)
	{
		if (recalculateBounds)
			mCalculatedBounds = false;
	}

	// The momentum left by a drag or a push carries the panel on, dying away, once a spring has brought it back; where it settles, it is kept within bounds
	void LateUpdate()
	{
		SpringPanel spring = GetComponent<SpringPanel>();
		if (mPressed || (spring != null && spring.enabled) || mMomentum.magnitude < 0.01f)
			return;
		MoveAbsolute(mMomentum);
		mMomentum = mMomentum * 0.9f;
		if (mMomentum.magnitude < 0.01f)
		{
			mMomentum = Vector3.zero;
			if (restrictWithinPanel && mPanel.clipping != UIDrawCall.Clipping.None)
				RestrictWithinBounds(false);
		}
	}
}
