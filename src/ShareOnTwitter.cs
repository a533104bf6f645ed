/*
 * Passes a click on to the screenshot controller's Twitter sharing.
 */
using UnityEngine;

public class ShareOnTwitter : MonoBehaviour
{
	/// <summary>
	/// Must be assigned, or OnClick throws a NullReferenceException.
	/// </summary>
	public ScreenshotController _takeScreenshot;

	void OnClick()
	{
		_takeScreenshot.ShareOnTwitter ();
		return;
	}
}
