/*
 * Switches between the dashboard and save screens by toggling which UI camera is enabled, which
 * background shows, and which screen's box colliders accept input. The current mode is a static
 * flag, so every instance shares it. Each click flips the mode and sets the rotator's zoom flag,
 * and for the final screen or the close button it first adjusts panels or the car's scale. Start
 * puts non-final instances into dashboard mode.
 */
using UnityEngine;
using System.Collections.Generic;

public class ToggleSaveScreen : MonoBehaviour {

	public Background _Background;
	public UICamera _saveScreen;
	public UICamera _dashboard;
	public ScreenshotController _screenshotController;
    public List<BoxCollider> _exemptFromDisable;
	public Rotator rot;
    public bool _finalScreen;
    public UIPanel _rotation;
    public UIPanel _infoDialog;
    
    Transform _car;

    public bool _closeButton;
    private static bool _isSaveScreen = false;
	public bool isFinish;
	
	void Start()
	{
        _car = GameObject.Find("Car").transform;
		rot = (Rotator)FindObjectOfType(typeof(Rotator));
        if (!_finalScreen)
        {
            DebugEx.Assert(_Background, "background is missing");
            DebugEx.Assert(_screenshotController, "screenshot controller is missing");
            DebugEx.Assert(_saveScreen, "save screen is missing");
            DebugEx.Assert(_dashboard, "dashboard is missing");
            _Background.ShowDashboard();
            Set(false);
        }
	}

	public void Set(bool saveScreen)
	{
		_isSaveScreen = saveScreen;
        // enable/disable cameras
		_saveScreen.camera.enabled = _isSaveScreen;
		_dashboard.camera.enabled = !_isSaveScreen;
		
		if (_isSaveScreen)
			_Background.ShowSave();
		else
			_Background.ShowDashboard();
		
		
		// enable/disable box colliders
		BoxCollider[] disabledColliders;
		BoxCollider[] enabledColliders;
		if (_isSaveScreen)
		{
			disabledColliders = _dashboard.transform.GetComponentsInChildren<BoxCollider>();
			enabledColliders = _saveScreen.transform.GetComponentsInChildren<BoxCollider>();
		}
		else
		{
			enabledColliders = _dashboard.transform.GetComponentsInChildren<BoxCollider>();
			disabledColliders = _saveScreen.transform.GetComponentsInChildren<BoxCollider>();
		}
		
		// Colliders listed in _exemptFromDisable stay enabled on the hidden screen, while every
		// collider of the shown screen is enabled, exempt or not.
		System.Array.ForEach(disabledColliders, 
		    (b) => 
		{
		    if(!_exemptFromDisable.Contains(b))
			    b.enabled = false;
		});
		
		System.Array.ForEach(enabledColliders, 
			(b) =>
		{
			b.enabled = true;
		});

        _screenshotController.ShowSecondaryPanel(true);
	}
	
	void OnClick()
    {
		// Zoom is set from the mode being left: leaving the save screen turns car zoom on and
		// resets the screenshot controller.
		if (_isSaveScreen)
        {
            rot._zoomCar = true;
            _screenshotController.Reset();
        }
		else
			rot._zoomCar = false;
			
		
        if (_finalScreen)
        {
            // Show the rotation panel and hide the info dialog
            _rotation.gameObject.SetActiveRecursively(true);
            _infoDialog.gameObject.SetActiveRecursively(false);
        }
        
        // Temporaly added condition to zoom objects ONLY for main stage on click on close button
        if (_closeButton)
            _car.localScale = new Vector3(1.7f, 1.7f, 1.7f);
		
		// Set runs last, so the flag read above still held the old mode.
		Set(!_isSaveScreen);
	}
}
