using UnityEngine;
using System.Collections.Generic;
using System;

public class TextureGridBuilder : GridBuilder
{
	public GameObject _buttonPrefab;
	public CarBuilderController _cbc;
	public UIAtlas _carTextureAtlas;
	[HideInInspector] public ButtonGridBuilder buttonGrid;
	
	private string _defaultHeading;

    public AudioClip tapSound;

    private int _startIndex;
    private int _lengthFromStart;
    private bool _wrapMode;

    void Start()
    {
        // check that we have a reference to the atlas that holds our hi/low res images
        DebugEx.Assert(_carTextureAtlas);
		
		if (_cbc==null) 
		{ 
			_draggable = gameObject.transform.parent.GetComponent<UIDraggablePanelWithThresholds>();
			_cbc = (CarBuilderController)FindObjectOfType(typeof(CarBuilderController));
		}
    }
	

    /// <summary>
    /// Collects non-"-hi" sprites whose 1-based count falls in [_startIndex, _startIndex +
    /// _lengthFromStart). With 5 texture names and 3 wrap names, wrap mode takes counts 6 to 8. The
    /// atlas order must therefore match the material name lists.
    /// </summary>
    List<string[]> TexturesToButtonList()
    {
        List<string[]> list = new List<string[]>();

        // find all atlas sprites that don't end in "-hi", and add each of them to our button grid list
        int totalTextures = 0;
        int texturesAdded = 0;

        foreach (UIAtlas.Sprite sprite in _carTextureAtlas.spriteList)
        {
            // if we are a -hi version, continue, because we don't need to add those to our 
            // button grid.

            if (sprite.name.EndsWith("-hi"))
                continue;

            totalTextures++;

            if (totalTextures < _startIndex)
                continue;

            // Break, not continue: sprites past the window are never counted.
            if (totalTextures >= _startIndex + _lengthFromStart)
                break;


            // create a string array for the name of the normal texture, it's hi-res counterpart,
            // and an index to identify it's position in the grid
            list.Add(new string[3] { sprite.name, sprite.name + "-hi", texturesAdded.ToString() });

            texturesAdded++;
        }

        return list;
    }

    // Creates a grid of texture buttons from a list of strings that contains the normal texture name,
    // hi-res texture name, and an index. The buttons will be built from prefab.
    void CreateGrid(List<string[]> buttonList, GameObject prefab)
    {
        // Replaced on every build; Enable calls ClearGrid before building.
        _buttons = new List< GridBuilder.ButtonGameObject >();
        
        foreach (string[] s in buttonList)
        {
            GameObject newButtonGO = (GameObject)Instantiate(prefab);
            newButtonGO.transform.parent = transform;
            newButtonGO.transform.localScale = Vector3.one;

            BoxCollider collider = newButtonGO.GetComponentInChildren<BoxCollider>();
            UIImageButton imageButton = newButtonGO.GetComponentInChildren<UIImageButton>();
            UISprite sprite = newButtonGO.GetComponentInChildren<UISprite>();
            UIButtonSound clickSound = newButtonGO.GetComponentInChildren<UIButtonSound>();
            DebugEx.Assert(imageButton);
            imageButton.target.atlas = _carTextureAtlas;
            imageButton.target.spriteName = imageButton.normalSprite = s[0];
            imageButton.pressedSprite = imageButton.hoverSprite = s[1];
            
            // setup button presses
            imageButton.transform.parent.name = s[2];
            imageButton.name = s[2];
            imageButton.transform.parent.parent.localPosition = new Vector3(0, 0, -1);
            imageButton.transform.parent.localPosition = new Vector3(0, 0, -1);
            
            imageButton.enabled = true;

            collider.size = new Vector3(130, 70, 0);
            collider.center = new Vector3(2, 0, 0);

            sprite.MakePixelPerfect();

            clickSound.trigger = UIButtonSound.Trigger.OnPress;
            
            // Subscribed to press events; ButtonClicked acts only on the release.
            UIEventListener.Get(imageButton.gameObject).onPress += ButtonClicked;

            _buttons.Add(new GridBuilder.ButtonGameObject(newButtonGO, imageButton, s[2]));
        }
    }

    // create a car with the given materials
    private void ButtonClicked(GameObject go, bool press)
    {
        // A press returns early and clears _invalidateNextPress. A release is ignored once if the
        // flag is already set.
        if (press || _invalidateNextPress)
		{
			_invalidateNextPress = false;
            return;
		}
        // Resets every other button to its normal sprite, so only the chosen one stays
        // highlighted.
        foreach (GridBuilder.ButtonGameObject button in _buttons)
        {
            if (go != button._button.gameObject)
                button._button.target.spriteName = button._button.normalSprite;
        }

        if ( _cbc == null )
            return;

        // _wrapMode has to match the mode the buttons were built with, or the index points into
        // the wrong list.
        if(_wrapMode)
            SetCarTexture.LoadTexture( _cbc._wrapMaterialNames[int.Parse(go.name)] );
        else
            SetCarTexture.LoadTexture( _cbc._textureMaterialNames[int.Parse(go.name)] );
    }
    
	// sets the active status of this grid of buttons
	public override void Enable(bool enable)
	{
		if (_cbc==null) 
		{ 
			_draggable = gameObject.transform.parent.GetComponent<UIDraggablePanelWithThresholds>();
			_cbc = (CarBuilderController)FindObjectOfType(typeof(CarBuilderController));
		}
		
		_grid = GetComponent<UIGrid>();
		
        gameObject.SetActiveRecursively(enable);

        ClearButton.ShowClearButton(true);

        // The grid is always cleared; it is rebuilt only when enabling.
        ClearGrid();
        if (enable)
        {
            List<string[]> list = TexturesToButtonList();
            CreateGrid(list, _buttonPrefab);
            _grid.RepositionFunction = CustomGridReposition;
            _grid.Reposition();
        }
	}

    // changes the texture grid to show wrap textures if wrapMode is true, or standard textures if false
    public void SetMode(bool wrapMode) 
    {
		if (_cbc==null) 
		{ 
			_draggable = gameObject.transform.parent.GetComponent<UIDraggablePanelWithThresholds>();
			_cbc = (CarBuilderController)FindObjectOfType(typeof(CarBuilderController));
		}
		
        _wrapMode = wrapMode;

        // Call before Enable(true), because the window is read when the buttons are built.
        if (_wrapMode)
        {
            // The +1 is needed because counts in TexturesToButtonList start at 1 and wrap sprites
            // follow the standard textures.
            _startIndex = _cbc._textureMaterialNames.Count + 1;
            _lengthFromStart = _cbc._wrapMaterialNames.Count;
        }
        else
        {
            _startIndex = 1;
            _lengthFromStart = _cbc._textureMaterialNames.Count;
        }
    }

	// goes back to parent page
	public override void Back()
	{
		Enable(false);
		// buttonGrid must have been assigned before Back is called.
		buttonGrid.Enable(true);
		buttonGrid.Back();
	}
	
	public override void Clear()
	{
		SetCarColour setCarColour = GameObject.Find("BuilderController").GetComponent<SetCarColour>();
		setCarColour.SetTextureOriginal();
	}
	
    public override void SpecialCases(string cat)
    {

    }

    void Update()
    {
        // The sign of mLastConstraint.x shows which edge the panel is pressed against, and that
        // side's arrow is disabled.
        if (_draggable.enabled)
        {
            buttonGrid.EnableLeftArrow(!(_draggable.mLastConstraint.x < 0));
            buttonGrid.EnableRightArrow(!(_draggable.mLastConstraint.x > 0));
        }
    }
}
