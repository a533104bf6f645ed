/*
 * Spins a car model and handles drag rotation and a double-click zoom on a workshop screen. It
 * finds named scene objects by name and caches them, and it hooks drag, click and press events on
 * the background of the first UIScrollBar found. Each frame it either auto-spins the car or sets
 * this object's yaw from the dragged angle, with decaying inertia. Two clicks within
 * m_AutoRunTimout switch between a zoomed layout and a per-device normal layout, and also switch
 * the Background between the blurred and normal dashboard.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Rotator : MonoBehaviour {
	
	public float _dragSensitivity = 0.5f;
	public bool m_AutoRotate = true;
	public UIScrollBar _scrollBar;
	public float _deceleration = 0.8f;
	private Transform m_Car;
	/// <summary>
	/// Double-click window in seconds; Start raises it to 0.5 after its delay.
	/// </summary>
	private float m_AutoRunTimout = 0.3f ;
	private float _angle;
	private bool m_AlreadyZoomed;
	public bool _zoomCar = false; 
	private Transform m_UI;
	private Transform m_TopStuff;
	private TiltShift m_TiltShift;
	private Transform m_Camera;
	private GameObject m_DoubleClick;

	/// <summary>
	/// Last nonzero drag step, kept so that releasing the press can turn it into inertia.
	/// </summary>
	private float _lastDeltaGreaterThanZero;
	private float _inertia;
	public float doubleClickStart;
	
	private bool m_ButtonJustPressed;
	private float m_TimeSinceLastPress;
	
	private GameObject m_Swipe;
	
	/// <summary>
	/// Each cached property looks its object up by name on first use and reuses it afterwards; if
	/// no object has that name, Find returns null and reading transform fails.
	/// </summary>
	public Transform cachedCar {
		get {
			if(m_Car == null) {
				m_Car = GameObject.Find("Car").transform;
			}
			return m_Car;
		}
	}
	
	public Transform cachedUI {
		get {
			if(m_UI == null) {
				m_UI = GameObject.Find("Scroll Grid").transform; 
			}
			return m_UI;
		}			
	}
	
	public Transform cachedTopStuff {
		get {
			if(m_TopStuff == null) {
				m_TopStuff = GameObject.Find("Top Buttons").transform; 
			}
			return m_TopStuff;
		}
	}
	
	public TiltShift cachedTiltShift {
		get {
			if(m_TiltShift == null) {
				m_TiltShift = GameObject.Find("Workshop Camera").GetComponent<TiltShift>(); 
			}
			return m_TiltShift;
		}
	}
	public Transform cachedCamera {
		get {
			if(m_Camera == null) {
				m_Camera = GameObject.Find("Workshop Camera").transform; 
			}
			return m_Camera;
		}
	}
	
	public GameObject cachedDoubleClick {
		get {
			if(m_DoubleClick == null) {
				m_DoubleClick = GameObject.Find("Double Click"); 
			}
			return m_DoubleClick;
		}
	}

	public GameObject cachedSwipe {
		get {
			if(m_Swipe == null) {
				m_Swipe = GameObject.Find("Swipe"); 
			}
			return m_Swipe;
		}
	}
	
	/// <summary>
	/// Waits 0.1 seconds, then writes zero to the Zoomed and Swipe prefs before reading them.
	/// </summary>
	IEnumerator Start() {
		yield return new WaitForSeconds(0.1f);
		PlayerPrefs.SetInt("Zoomed", 0);
		PlayerPrefs.SetInt("Swipe", 0);
		
		if(PlayerPrefs.GetInt("Zoomed") > 0) {
			cachedDoubleClick.SetActiveRecursively(false);	
		}
		if(PlayerPrefs.GetInt("Swipe") > 0) {
			cachedSwipe.SetActiveRecursively(false);	
		}
		m_AutoRunTimout = 0.5f;
		
	}
	
	void OnEnable() {}
	/// <summary>
	/// Disabling counts as a click, so it also feeds the double-click timer and resyncs _angle.
	/// </summary>
	void OnDisable() {
		Clicked(null);
	}

	/// <summary>
	/// Runs only while _scrollBar is null, and returns without hooking if no scrollbar exists, so
	/// Update retries every frame. A scrollbar assigned in the inspector is used as-is and gets no
	/// handlers here.
	/// </summary>
	void GetScrollbar()
	{
		if (_scrollBar == null)
		{
			_scrollBar = (UIScrollBar)Object.FindObjectOfType(typeof(UIScrollBar));
			if (_scrollBar == null)
				return;
			
			UIEventListener.Get(_scrollBar.background.gameObject).onDrag += OnDragBackground;
			UIEventListener.Get(_scrollBar.background.gameObject).onClick += Clicked;
			UIEventListener.Get(_scrollBar.background.gameObject).onPress += OnPress;			
		}
	}
		/// <summary>
		/// In the editor, any value other than None chooses the layout that coOriginalScale
		/// restores.
		/// </summary>
		public enum DebugPlatform { 
			None,
			iPhone,
			iPad,
			Android
		}
		public DebugPlatform m_DebugPlatform;
	
	void Update()
	{
		if (_scrollBar == null)
			GetScrollbar();
		if (m_AutoRotate)
		{
			// Auto mode turns the car 5 degrees per second around y.
			cachedCar.Rotate(new Vector3(0, 5 * Time.deltaTime, 0));
		}
		else
		{
			// Inertia lowers the angle each frame and keeps a (1 - _deceleration) share; at the
			// default 0.8, an inertia of 10 becomes 2, then 0.4. This object's yaw is then set to
			// _angle, keeping x and z.
			if(!Mathf.Approximately(_inertia, 0)) {
				_angle-= _inertia;
				_inertia *= 1 - _deceleration;
			}			
			transform.rotation = Quaternion.Euler(transform.rotation.eulerAngles.x, _angle, transform.rotation.eulerAngles.z);
		}
		
		// After a first click, time adds up until it passes the timeout; it is then clamped and
		// the flag is cleared, so the next click starts a new pair.
		if(m_ButtonJustPressed) {
			m_TimeSinceLastPress += Time.deltaTime;
			if(m_TimeSinceLastPress > m_AutoRunTimout) {
				m_TimeSinceLastPress = m_AutoRunTimout;
				m_ButtonJustPressed = false;
			}
		}
	}
	
	/// <summary>
	/// Records the current yaw so manual control continues from where auto rotation stopped.
	/// </summary>
	public void StopAuto() {
		m_AutoRotate = false;
		_angle = transform.rotation.eulerAngles.y;
	}
	public Background _background;

	/// <summary>
	/// Clicks are ignored while the car's animation plays. A first click opens the window, and a
	/// second click inside it toggles the zoom and closes the window only when _zoomCar is set. In
	/// every case _angle is resynced to the current yaw.
	/// </summary>
	private void Clicked(GameObject go)
	{
		if(cachedCar.animation.isPlaying) {
			return;
		}
		if(!m_ButtonJustPressed) {
			m_ButtonJustPressed = true;
			m_TimeSinceLastPress = 0;
		} else {
			if(m_TimeSinceLastPress < m_AutoRunTimout){
				if(_zoomCar) {
					ZoomCar(go);
					m_ButtonJustPressed = false;
				}
			}
		}
		_angle = transform.rotation.eulerAngles.y;
	}
	
	/// <summary>
	/// The first drag ends auto rotation at the current yaw. A 10 pixel drag at 0.5 sensitivity
	/// turns 5 degrees back, and only nonzero steps are stored.
	/// </summary>
	private void OnDragBackground(GameObject go, Vector2 delta)
	{
		if (m_AutoRotate)
		{
			m_AutoRotate = false;
			_angle = transform.rotation.eulerAngles.y;
		}
		_angle -= delta.x * _dragSensitivity;	
		if(!Mathf.Approximately(delta.x * _dragSensitivity, 0)) {
			_lastDeltaGreaterThanZero = delta.x * _dragSensitivity;
		}
	}
	
	/// <summary>
	/// Pressing clears inertia so the spin stops at once; releasing hands the last nonzero drag
	/// step to Update as inertia, which then decays.
	/// </summary>
	private void OnPress(GameObject go, bool pressed)
	{
		if (pressed)
		{
			_lastDeltaGreaterThanZero = 0;
			_inertia = 0;
		}
		else
		{ 
			_inertia = _lastDeltaGreaterThanZero;
		}
	}
	
	/// <summary>
	/// Looks up the Background on every call, since both coroutines use it, records the Zoomed
	/// pref, and then zooms in or restores depending on m_AlreadyZoomed.
	/// </summary>
	private void ZoomCar(GameObject go) {
		_background = (Background)Object.FindObjectOfType(typeof(Background));
		PlayerPrefs.SetInt("Zoomed", 1);
		if(!m_AlreadyZoomed) {
			StartCoroutine(coZoomCar());
		}else if(m_AlreadyZoomed) {
			StartCoroutine(coOriginalScale());
		}
	}
	
	/// <summary>
	/// Applies the zoom layout at once; after one frame it turns auto rotation back on, shows the
	/// blurred dashboard and marks the car as zoomed.
	/// </summary>
	IEnumerator coZoomCar() {
			cachedCar.localScale = new Vector3(1.9f,1.9f,1.9f);
			cachedTopStuff.localPosition = new Vector3(cachedTopStuff.localPosition.x, 555f, cachedTopStuff.localPosition.z);
			cachedUI.localPosition = new Vector3(cachedUI.localPosition.x, -420f, cachedUI.localPosition.z);
			cachedCamera.localPosition = new Vector3(cachedCamera.localPosition.x, 1.62f, cachedCamera.localPosition.z);
			
		yield return 0;
			m_AutoRotate = true;
			_background.ShowBlurDash();
			m_AlreadyZoomed = true;
	}
	
	/// <summary>
	/// time/originalTime runs from 1 down to 0 or below, and Lerp clamps it, so the car scale and
	/// both UI groups move from their current values to the targets over the given seconds.
	/// </summary>
	IEnumerator LerpScale(float time, float size, float topStuffY, float bottomStuffY) {
		Vector3 originalScale = cachedCar.localScale;
		Vector3 targetScale = new Vector3(size,size ,size);

		Vector3 topStuffOriginalPos = cachedTopStuff.localPosition;
		Vector3 topStuffTargetPos = new Vector3(cachedTopStuff.localPosition.x, topStuffY, cachedTopStuff.localPosition.z);
		
		Vector3 bottomStuffOriginalPos = cachedUI.localPosition;
		Vector3 bottomStuffTargetPos = new Vector3(cachedUI.localPosition.x, bottomStuffY, cachedUI.localPosition.z);


		float originalTime = time;
		while (time > 0)
		{
			time -= Time.deltaTime;
			cachedCar.localScale = Vector3.Lerp(targetScale,originalScale, (time/originalTime));
			
			cachedTopStuff.localPosition = Vector3.Lerp(topStuffTargetPos, topStuffOriginalPos, (time/originalTime));
			
			cachedUI.localPosition = Vector3.Lerp(bottomStuffTargetPos, bottomStuffOriginalPos, (time/originalTime));
			
			yield return 0;
		}
		

		
	}
	
	/// <summary>
	/// In the editor a chosen debug platform picks the layout. Otherwise SystemInfo.deviceModel
	/// must equal "iPad" or "iPhone" exactly, and any other model gets the default values, which
	/// match the Android case.
	/// </summary>
	IEnumerator coOriginalScale() {
		if(Application.isEditor && m_DebugPlatform != DebugPlatform.None){
			switch(m_DebugPlatform) {
				case DebugPlatform.Android:
					cachedTopStuff.localPosition = new Vector3(cachedTopStuff.localPosition.x, 22, cachedTopStuff.localPosition.z);
					cachedUI.localPosition = new Vector3(cachedUI.localPosition.x, -10, cachedUI.localPosition.z);
					cachedCamera.localPosition = new Vector3(cachedCamera.localPosition.x, 0.1f, cachedCamera.localPosition.z);
				break;
				case DebugPlatform.iPhone:
					cachedTopStuff.localPosition = new Vector3(cachedTopStuff.localPosition.x, 37f, cachedTopStuff.localPosition.z);
					cachedUI.localPosition = new Vector3(cachedUI.localPosition.x, -16f, cachedUI.localPosition.z);
					cachedCamera.localPosition = new Vector3(cachedCamera.localPosition.x, 0.1f, cachedCamera.localPosition.z);	
				break;
				case DebugPlatform.iPad:
					cachedTopStuff.localPosition = new Vector3(cachedTopStuff.localPosition.x, 75f, cachedTopStuff.localPosition.z);
					cachedUI.localPosition = new Vector3(cachedUI.localPosition.x, -70f, cachedUI.localPosition.z);
					cachedCamera.localPosition = new Vector3(cachedCamera.localPosition.x, 0.1f, cachedCamera.localPosition.z);	
				break;
			}
		} else {
			switch(SystemInfo.deviceModel) {
				case "iPad":
					Debug.Log("iPad Move");
					cachedTopStuff.localPosition = new Vector3(cachedTopStuff.localPosition.x, 75f, cachedTopStuff.localPosition.z);
					cachedUI.localPosition = new Vector3(cachedUI.localPosition.x, -70f, cachedUI.localPosition.z);
					cachedCamera.localPosition = new Vector3(cachedCamera.localPosition.x, 0.1f, cachedCamera.localPosition.z);	
				break;
				case "iPhone":
					cachedTopStuff.localPosition = new Vector3(cachedTopStuff.localPosition.x, 37f, cachedTopStuff.localPosition.z);
					cachedUI.localPosition = new Vector3(cachedUI.localPosition.x, -16f, cachedUI.localPosition.z);
				cachedCamera.localPosition = new Vector3(cachedCamera.localPosition.x, 0.1f, cachedCamera.localPosition.z);	
				break;
				default:
					cachedTopStuff.localPosition = new Vector3(cachedTopStuff.localPosition.x, 22, cachedTopStuff.localPosition.z);
					cachedUI.localPosition = new Vector3(cachedUI.localPosition.x, -10, cachedUI.localPosition.z);
					cachedCamera.localPosition = new Vector3(cachedCamera.localPosition.x, 0.1f, cachedCamera.localPosition.z);
				break;
			}
		}

		// Restores the car to a fixed scale of 1.7. Then, after one frame, auto rotation stops,
		// the normal dashboard shows and the zoom flag clears.
		cachedCar.localScale = new Vector3(1.7f,1.7f,1.7f);
		
		yield return 0;
			m_AutoRotate = false;
			_background.ShowDashboard();
			m_AlreadyZoomed = false;
		
	}

}
