/*
 * Sets a UITexture's image to one of several configured backgrounds, then scales and shifts the
 * texture's parent so the image lines up with the screen. Each Show method picks a texture, and
 * some also enable or disable the Android camera. SelectTexture makes the texture pixel-perfect,
 * stretches it when _fixedHeight is set, then recenters it. Hide clears the texture.
 */
using UnityEngine;

[RequireComponent(typeof(UITexture))]
public class Background : MonoBehaviour
{
	// Private
	private UITexture _uiTexture;
	
	// Public properties
	public Texture2D _dashboardBackground;
	public Texture2D _dashBlurBackground;
	public Texture2D _iPad3dashboardBackground;
	public Texture2D _iPad3dashBlurBackground;
	public Texture2D _preShareBackground;
	public Texture2D _finalBackground;
	public Camera _camera;
	public Vector2 _fixedHeight = Vector2.zero;
	public Camera _androidCamera;
	
	
	private UITexture uiTexture
	{
		get
		{
			if (_uiTexture == null)
			{
				_uiTexture = GetComponent<UITexture>();
			}
			return _uiTexture;
		}
	}
	
	private void Start()
	{
		ShowDashboard();
	}
	
	/// <summary>
	/// Places the parent at half of how far the scaled texture overhangs the screen: a 1024-wide
	/// texture at scale 1 on a 960-wide screen gives x = 64, so the parent's x becomes 32.
	/// </summary>
	private void CorrectPosition()
	{
		Transform t = uiTexture.transform.parent;
		
		// Calculate the size
		float x = uiTexture.mainTexture.width * t.transform.localScale.x - Screen.width;
		float y = (uiTexture.mainTexture.height * t.transform.localScale.y) - Screen.height;
		
		t.transform.localPosition = new Vector3(x/2, -(y/2), 0);
	}
	
	/// <summary>
	/// Scales the parent by screen size over _fixedHeight on each axis; a 1536-high screen with
	/// _fixedHeight.y of 768 gives a y scale of 2.
	/// </summary>
	public void Stretch()
	{
		Transform t = uiTexture.transform.parent;
		
		float x = Screen.width / _fixedHeight.x;

		float y = Screen.height / _fixedHeight.y;
		
		t.transform.localScale = new Vector3(x,y,1);
	}
	
	private void SelectTexture(Texture2D tex)
	{
		if (null != tex)
		{
			uiTexture.mainTexture = tex;
			uiTexture.MakePixelPerfect ();
			// Stretch must run before CorrectPosition, because the offset is computed from the
			// parent scale that Stretch sets.
			if (_fixedHeight != Vector2.zero)
				Stretch ();
			CorrectPosition();
		}
		else
		{
			uiTexture.mainTexture = null;	
		}
	}
	
	public void ShowDashboard()
	{
		if(_androidCamera != null) {
			_androidCamera.enabled = true;
		}
		SelectTexture(_dashboardBackground);
	}
	
	public void ShowSave()
	{
		if(_androidCamera != null) {
			_androidCamera.enabled = false;
		}
		// Saving also sets the ScreenshotController's car to scale 2, so _screenshotController
		// must be assigned.
		_screenshotController._car.localScale = new Vector3(2,2,2);
		SelectTexture(_preShareBackground);
	}
	
	public void ShowFinal()
	{
		SelectTexture(_finalBackground);
	}
	
	public void ShowBlurDash()
	{
		SelectTexture(_dashBlurBackground);
	}
	
	public void Hide()
	{
		SelectTexture(null);
	}
	
	public ScreenshotController _screenshotController;
}
