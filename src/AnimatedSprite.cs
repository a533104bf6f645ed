/*
 * Cycles a UISprite through the listed sprite names at a fixed frame rate, wrapping back to the
 * first name after the last.
 */
using UnityEngine;

public class AnimatedSprite : MonoBehaviour
{
	public int _FPS = 10;
	public string[] _frameNames;
	
	
	private UISprite _sprite;
	private int _currentIndex = -1;
	private float _intervals;
	
	// Use this for initialization
	void Start ()
	{
		DebugEx.Assert(_frameNames.Length > 0, "Animated sprite needs frames!");
		_intervals = 1.0f / _FPS;
		_sprite = GetComponent<UISprite>();
		DebugEx.Assert(_sprite);
		InvokeRepeating("NextFrame", 0.0f, _intervals);
	}
	
	private void NextFrame()
	{
		// _currentIndex starts at -1, so the first call, which runs at once, shows frame 0.
		++_currentIndex;
		
		if (_currentIndex >= _frameNames.Length)
		{
			_currentIndex = 0;
		}
		_sprite.spriteName = _frameNames[_currentIndex];
	}
}
