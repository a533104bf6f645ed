using UnityEngine;


/// <summary>
/// A button that'll go to a level, when clicked
/// </summary>
public class GoToLevelButton : MonoBehaviour
{
	// What level to go to?
	public string LevelName;

	
	#region MonoBehaviour functions

	/// <summary>
	/// Load the level wanted
	/// </summary>
	void OnClick()
	{
		Debug.Log( "Going to " + LevelName );
		// LevelName must name a scene that is included in the build.
		Application.LoadLevel( LevelName );
	}

	#endregion
}
