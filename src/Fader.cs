using UnityEngine;


///// <summary>
///// A simple class that will Fade from a particular UITexture.
///// Use it in a build screen with _fadeOut to gracefully 
///// fade from one screen to another.
///// </summary>
public class Fader : MonoBehaviour
{
	// The widgets
	private UIWidget            _fader;

	
	// What time before fade_finish?
	public float _secondsToFade = 2.0f;

	public bool invert;
	public float extraScale;

	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// This overrides any scale set in the editor with a fixed 3000 x 3000.
		transform.localScale = new Vector3(3000,3000,0.1f);

		// Get our components
		_fader          = gameObject.GetComponent<UIWidget>();

		// Start that puppy
		Fade();
	}
	
	
	
	
	/// <summary>
	/// Update this instance.
	/// </summary>
	void Update ()
	{
		// The fade is paused while a level is loading.
		if(_fader != null && !Application.isLoadingLevel)
		{
			if(!invert)
			{
				// Alpha changes by 1/_secondsToFade per second. With the default of 2, alpha falls
				// from 1 to 0 in two seconds.
				_fader.alpha -= (Time.deltaTime / _secondsToFade);
			}
			else
			{
				_fader.alpha +=(Time.deltaTime/_secondsToFade);
			}
		}
	}
	
	
	/// <summary>
	/// Requested this instance.
	/// </summary>
	public void Fade()
	{
		// When inverted, the widget starts transparent and fades in. Otherwise it starts opaque
		// and fades out.
		if(_fader != null)
		_fader.alpha = (invert ? 0.0f : 1.0f);
	}
	
	/// <summary>
	/// Gets a value indicating whether this instance is fading.
	/// </summary>
	/// <value>
	/// <c>true</c> if this instance is fading; otherwise, <c>false</c>.
	/// </value>
	public bool IsFading
	{ get { return !(_fader.alpha >= 1.0f || _fader.alpha <= 0.0f); } }
}
