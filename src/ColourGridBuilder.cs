using System;
using UnityEngine;



/// <summary>
/// Colour grid builder.
/// </summary>
public class ColourGridBuilder : GridBuilder
{
	/// <summary>
	/// The member order is both the index into _colourArray and the left-to-right order of the
	/// swatches. A new member needs its own Color field and an assignment in Start.
	/// </summary>
	public enum Colours
	{
		Yellow,
		Orange,
		Red,
		LightBlue,
		DarkBlue,
		LightGreen,
		DarkGreen,
		Pink,
		DarkPink,
		Purple,
		White,
		Grey,
		DarkGrey,
		Black,
	}






	// the sprite under the paint panel giving it it's alpha
	public GameObject _paintBackground;

	// How far apart should the swatches be?
	public float _separation;


	// What is the swatch prefab?
	public GameObject _swatchPrefab;


	// A panel to fill with the colour swatches
	public GameObject _coloursPanel;


	/// <summary>
	/// This is handed to the SetCarColour children in Enable. The _Done button uses it to return to
	/// this grid.
	/// </summary>
	public ButtonGridBuilder buttonGrid;


	// Colour values
	public Color _colourYellow;		// Yellow
	public Color _colourOrange;		// Orange
	public Color _colourRed;		// Red
	public Color _colourLightBlue;	// Light Blue
	public Color _colourDarkBlue;	// Dark Blue
	public Color _colourLightGreen;	// Light Green
	public Color _colourDarkGreen;	// Dark Green
	public Color _colourPink;		// Pink
	public Color _colourDarkPink;	// Dark Pink
	public Color _colourPurple;		// Purple
	public Color _colourWhite;		// White
	public Color _colourGrey;		// Grey
	public Color _colourDarkGrey;	// Dark Grey
	public Color _colourBlack;		// Black


	// A list of all available colours in this grid;
	// Associated with the Colours enum
	private Color[] _colourArray;


	/// <summary>
	/// Start this object.
	/// </summary>
	void Start()
	{
		// Check that we set up all references in the Editor
		DebugEx.Assert( _swatchPrefab );

		// Initialise the list of colour names
		_colourArray = new Color[ Enum.GetNames( typeof( Colours ) ).Length ];

		// Each colour is stored at its enum value's index. Only the cast decides the slot, so the
		// order of these lines does not matter.
		_colourArray[ ( int )Colours.Yellow		] = _colourYellow;
		_colourArray[ ( int )Colours.Orange		] = _colourOrange;
		_colourArray[ ( int )Colours.Red		] = _colourRed;
		_colourArray[ ( int )Colours.LightBlue	] = _colourLightBlue;
		_colourArray[ ( int )Colours.DarkBlue	] = _colourDarkBlue;
		_colourArray[ ( int )Colours.LightGreen	] = _colourLightGreen;
		_colourArray[ ( int )Colours.DarkGreen	] = _colourDarkGreen;
		_colourArray[ ( int )Colours.Pink		] = _colourPink;
		_colourArray[ ( int )Colours.DarkPink	] = _colourDarkPink;
		_colourArray[ ( int )Colours.Purple		] = _colourPurple;
		_colourArray[ ( int )Colours.White		] = _colourWhite;
		_colourArray[ ( int )Colours.Grey		] = _colourGrey;
		_colourArray[ ( int )Colours.DarkGrey	] = _colourDarkGrey;
		_colourArray[ ( int )Colours.Black		] = _colourBlack;

		// Create all of the colour swatches 
		CreateSwatches();

		// If we're active, then alert ourselves
       	if ( gameObject.active )
			Enable( true );
	}


	// Creates the list of swatches around the Colours Panel; each one
	// is given an appropriate sprite button
	private void CreateSwatches()
	{
		// Swatches run along local x from 0. For example, a separation of 50 puts the third swatch
		// at x = 100.
		float	swatchPosition	= 0.0f;


		// Cycle through names
		string[] names	= Enum.GetNames( typeof( Colours ) );

		for ( int i=0; i < names.Length; i++ )
		{
			// Create a copy of the button that we can alter
			GameObject colourButton	= ( GameObject ) Instantiate( _swatchPrefab );
			// The swatch is named after its enum member, so its name matches the colour it shows.
			colourButton.name		= names[ i ];

			// Put it in the panel
			colourButton.transform.parent			= _coloursPanel.transform;
			colourButton.transform.localPosition	= new Vector3( swatchPosition, 0.0f, 0.0f );
			colourButton.transform.localScale		= _swatchPrefab.transform.localScale;

			// Get the Child object that contains the colour sprite and all of the
			// arrow selector sprites
			Transform childSprites	= colourButton.transform.FindChild( "Colour" );

			// Ensure that we space out the next swatch
			swatchPosition				+= _separation;

			// Set the sprite colour
			UISprite spriteBackground	= childSprites.GetComponent<UISprite>();
			// Only the RGB of the colour is kept and alpha is forced to 1. SetCarColour later
			// reads this sprite colour, so the car tint is always opaque.
			spriteBackground.color		= new Color( _colourArray[ i ].r,
				                                     _colourArray[ i ].g,
				                                     _colourArray[ i ].b,
				                                     1.0f );

			// Cycle through all of the children sprites for this swatch,
			// asking them to MakePixelPerfect()
			for ( int j=0; j < colourButton.transform.GetChildCount(); j++ )
			{
				// Only the swatch's direct children are visited. Children without a UISprite are
				// skipped.
				UISprite spriteChild	= colourButton.transform.GetChild( j ).GetComponent<UISprite>();

				// If that sprite actually has a UISprite script on it
				if ( spriteChild != null )
				{
					spriteChild.MakePixelPerfect();
				}
			}
		}
	}


	/// <summary>
	/// Enables/Disables this builder, of the given label in this builder.
	/// Should get called by StylesheetBuilder when it sets an initial view
	/// and by this classes OnPress()
	/// </summary>
	public override void Enable( bool enable )
	{
		// Enable our game object children and controls
		gameObject.SetActiveRecursively( enable );

		// Show the clear button
		ClearButton.ShowClearButton( true );

		// The paint background is optional. When it is not set, only this object is toggled.
		if ( _paintBackground != null )
		{
			_paintBackground.gameObject.active = enable;
		}

		// Hand the button grid on to the swatches and the _Done button
		foreach ( SetCarColour setCarColour in GetComponentsInChildren<SetCarColour>() )
			setCarColour.buttonGrid = buttonGrid;

		// Disable left/right buttons
		buttonGrid.EnableRightArrow( false );
		// This runs for both true and false, so hiding this grid also leaves the arrows switched
		// off.
		buttonGrid.EnableLeftArrow( false );
	}


	/// <summary>
	/// Go back to the ButtonGridBuilder grid
	/// </summary>
	public override void Back()
	{
		// Hide our game object children and controls
		Enable( false );

		// Enable this at the same time, so that the ButtonGridBuilder children
		// are all placed correctly
		buttonGrid.Enable( true );
		buttonGrid.Back();
	}


	public override void Clear()
	{
		
		// The object named BuilderController is looked up by name each time. Renaming it breaks
		// Clear.
		SetCarColour scc = GameObject.Find("BuilderController").GetComponent<SetCarColour>();
		
		scc.SetTextureOriginal();
		
		
		
	}


	/// <summary>
	/// It might need more specialised prefs
	/// </summary>
	public override void SpecialCases( string cat )
	{
	}
}
