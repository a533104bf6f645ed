using UnityEngine;


/// <summary>
/// A Button that shows and hides itself depending on 
/// whether another button is pressed.
/// </summary>
public class ClearButton : MonoBehaviour
{
	// Singleton instance of the ClearButton. Used to show the button
	// from elsewhere in the code.
	static ClearButton _self;


	/// <summary>
	/// Show this button.
	/// </summary>
	static public void ShowClearButton( bool show )
	{
		// Show/Hide the Clear Button; but only if it's been initialised
		if ( _self != null )
		{
			// SetActiveRecursively toggles this object and all its children. Calls made before
			// Start has run are ignored, because _self is still null then.
			_self.gameObject.SetActiveRecursively( show );
		}
	}


	/// <summary>
	/// The Button has been clicked.
	/// This is called from event code from the EasyTouch object attached to this buton.
	/// </summary>
	void OnClick()
	{
		// Get all of the Grid Builders that are currently in active in this scene
		GridBuilder[] gridBuilders = ( GridBuilder [] ) FindObjectsOfType( typeof( GridBuilder ) ); 

		// Go through each builder, asking it to Clear
		foreach( GridBuilder gridBuilder in gridBuilders )
		{
			// Every GridBuilder in the scene is cleared, not only the one on show. If none are
			// found, the click does nothing.
			gridBuilder.Clear();
		}
	}


	/// <summary>
	/// Start this instance.
	/// </summary>
	void Start()
	{
		// Cache ourselves
		_self = this;

		// Start hidden
		gameObject.SetActiveRecursively( false );
	}
}
