// A small working replacement for NGUI 2's UICamera: the touch that the engine's input would drive, sent as NGUI's messages. With no raycast here, the host hands it the object touched; the touches are handled in the next frame's Update.
using System.Collections.Generic;
using UnityEngine;

public class UICamera : MonoBehaviour
{
	public enum ClickNotification { None, BasedOnDelta }

	public class MouseOrTouch
	{
		public Vector2 pos;
		public GameObject current, pressed;
		public ClickNotification clickNotification = ClickNotification.BasedOnDelta;
	}

	public static MouseOrTouch currentTouch;
	public static RaycastHit lastHit;
	public static Camera currentCamera;
	public static GameObject selectedObject;

	// A touch that moves further than this is a drag, and no click
	const float TouchClickThreshold = 40f;
	static readonly Queue<System.Action> s_touches = new Queue<System.Action>();
	static int s_frame;
	static Vector2 s_moved;

	// A tap: OnHover(true), OnPress(true), OnPress(false), OnClick
	public static void Tap(GameObject go)
	{
		s_touches.Enqueue(() => { Press(go); Release(); });
	}

	// A finger pressed on the object, moved by delta in steps of at most ten pixels, and lifted
	public static void Drag(GameObject go, Vector2 delta)
	{
		s_touches.Enqueue(() =>
		{
			Press(go);
			int steps = Mathf.Approximately(delta.magnitude, 0f) ? 0 : (int)System.Math.Ceiling(delta.magnitude / 10f);
			for (int i = 0; i < steps && currentTouch.pressed.active; i++)
			{
				currentTouch.pos += delta / steps;
				s_moved += delta / steps;
				Notify(currentTouch.pressed, "OnDrag", delta / steps);
			}
			Release();
		});
	}

	// Typed text goes to the object last pressed
	public static void Type(string text)
	{
		s_touches.Enqueue(() => Notify(selectedObject, "OnInput", text));
	}

	void Update()
	{
		if (s_frame == Time.frameCount)
			return;
		s_frame = Time.frameCount;
		while (s_touches.Count > 0)
			s_touches.Dequeue()();
	}

	static void Press(GameObject go)
	{
		currentCamera = null;
		for (Transform t = go.transform; currentCamera == null && t != null; t = t.parent)
			currentCamera = t.GetComponent<Camera>();
		currentTouch = new MouseOrTouch { pos = new Vector2(Screen.width * 0.5f, Screen.height * 0.5f), current = go, pressed = go };
		s_moved = Vector2.zero;
		Ray ray = currentCamera.ScreenPointToRay(currentTouch.pos);
		float distance;
		new Plane(Vector3.back, go.transform.position).Raycast(ray, out distance);
		lastHit.point = ray.GetPoint(distance);
		selectedObject = go;
		Notify(go, "OnHover", true);
		Notify(go, "OnPress", true);
	}

	static void Release()
	{
		GameObject go = currentTouch.pressed;
		Notify(go, "OnPress", false);
		if (currentTouch.clickNotification == ClickNotification.BasedOnDelta && s_moved.magnitude < TouchClickThreshold)
			Notify(go, "OnClick", null);
	}

	static void Notify(GameObject go, string message, object value)
	{
		if (go != null)
			go.SendMessage(message, value, SendMessageOptions.DontRequireReceiver);
	}
}
