/*
 * On click, sends the label text to the screenshot controller as the Twitter PIN.
 */
using UnityEngine;

public class TwitterPIN_Done : MonoBehaviour {
    public ScreenshotController _takeScreenshot;
    public UILabel _pinLabel;

	void OnClick()
	{
	   _takeScreenshot.TwitterPINEntered(_pinLabel.text);
	}
}
