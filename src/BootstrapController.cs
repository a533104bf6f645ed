/*
 * On start, additively loads the web player UI scene and then the car scene into the current
 * scene.
 */
using UnityEngine;
public class BootstrapController : MonoBehaviour
{
    public UIRoot _UIRoot;
    public Camera _loadScreenCamera;
    
    // Use this for initialization
	void Start ()
	{
	    AddScenes();
	}

	private void AddScenes()
	{
        Application.LoadLevelAdditive("UI_WebPlayer");
        Application.LoadLevelAdditive("Car_WebPlayer");
        
        
    }
}
