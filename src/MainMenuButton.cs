/*
 * Shows the spinner if one is set, then loads the Car_WebPlayer scene when the button is clicked.
 */
using UnityEngine;

public class MainMenuButton : MonoBehaviour 
{
	public float time = 0.0f;
	public GameObject soundManager;
	public GameObject _spinner;
	
	void OnClick()
	{	
		if(_spinner != null)
		{
			this._spinner.gameObject.SetActiveRecursively(true);
		}
		
		Application.LoadLevel ("Car_WebPlayer");
	}
}
