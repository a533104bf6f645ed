/*
 * On click, forwards to the screenshot controller's Facebook sharing.
 */
using UnityEngine;

public class ShareOnFacebook : MonoBehaviour {
    public ScreenshotController _takeScreenshot;
    
	void OnClick()
	{
	   _takeScreenshot.ShareOnFacebook();
	}
}
