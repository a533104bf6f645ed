// The save screen's photo: takes the shot and shows the final screen, from which it is shared on Facebook or Twitter or uploaded with a donation.
using System.Collections;
using UnityEngine;

public class ScreenshotController : MonoBehaviour
{
	// The car, found at the start: it is in another scene
	public Transform _car;
	public Background _background;
	// The panel with the take-photo button
	public GameObject _secondaryPanel;
	// The panel with the share and donate buttons
	public GameObject _finalPanel;
	public GameObject _twitterPinPanel;
	public string _uploadUrl;
	public string _caption = "My Tordavik 208";

	Texture2D _photo;

	void Start()
	{
		_car = GameObject.Find("Car").transform;
	}

	public void TakeTheShot()
	{
		// The whole screen as RGB24 without mipmaps, read before the background and panels below
		// switch to the final screen.
		_photo = new Texture2D(Screen.width, Screen.height, TextureFormat.RGB24, false);
		_photo.ReadPixels(new Rect(0, 0, Screen.width, Screen.height), 0, 0);
		_photo.Apply();

		_background.ShowFinal();
		_secondaryPanel.SetActiveRecursively(false);
		_finalPanel.SetActiveRecursively(true);
	}

	public void ShowSecondaryPanel(bool show)
	{
		_secondaryPanel.SetActiveRecursively(show);
		if (show)
			_finalPanel.SetActiveRecursively(false);
	}

	/// <summary>
	/// Leaves _photo null, so the upload and sharing methods work only between TakeTheShot and the
	/// next Reset.
	/// </summary>
	public void Reset()
	{
		Destroy(_photo);
		_photo = null;
		ShowSecondaryPanel(true);
	}

	public IEnumerator UploadScreenShot()
	{
		WWWForm form = new WWWForm();
		form.AddBinaryData("screenshot", _photo.EncodeToPNG(), "screenshot.png", "image/png");

		WWW upload = new WWW(_uploadUrl, form);
		// Waits for the request to finish; a failure is only logged.
		yield return upload;

		if (upload.error != null)
			Debug.LogError("Upload failed: " + upload.error);
		else
			Debug.Log("Uploaded: " + upload.text);
	}

	public void ShareOnFacebook()
	{
		FB.PostPhoto(_caption, _photo.EncodeToPNG());
	}

	// Twitter's PIN sign-in: its page gives the player a PIN to type in
	public void ShareOnTwitter()
	{
		Application.OpenURL(Twitter.SignInUrl);
		_twitterPinPanel.SetActiveRecursively(true);
	}

	public void TwitterPINEntered(string pin)
	{
		if (Twitter.SignIn(pin))
			Twitter.Tweet(_caption, _photo.EncodeToPNG());
		else
			Debug.LogError("Twitter refused the PIN");
		// The PIN panel closes whether or not the PIN was taken.
		_twitterPinPanel.SetActiveRecursively(false);
	}

	public void TwitterPINCancelled()
	{
		_twitterPinPanel.SetActiveRecursively(false);
	}
}
