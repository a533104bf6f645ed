/*
 * On click, starts the screenshot controller's upload coroutine on this component.
 */
using UnityEngine;

public class Donate : MonoBehaviour {
    public ScreenshotController _takeScreenshot;
    
	void OnClick()
	{
	   StartCoroutine(_takeScreenshot.UploadScreenShot());
	}
}
