/*
 * On click, tells the screenshot controller that Twitter PIN entry was cancelled.
 */
using UnityEngine;

public class TwitterPIN_Cancel : MonoBehaviour {
    public ScreenshotController _takeScreenshot;
    
	void OnClick()
	{
	  _takeScreenshot.TwitterPINCancelled();
	}
}
