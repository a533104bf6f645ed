/*
 * On click, asks the screenshot controller to take the shot.
 */
using UnityEngine;

public class TakePhoto : MonoBehaviour {
    public ScreenshotController _takeScreenshot;
    
	void OnClick()
	{
		_takeScreenshot.TakeTheShot();
	}
}
