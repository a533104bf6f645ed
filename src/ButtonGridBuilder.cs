/*
 * Builds and runs a horizontal, scrollable grid of image buttons for a car customisation screen.
 * At the top level it shows one button per CarBuilderController part entry. Tapping a category
 * either hands control to the texture or colour grid builders, or rebuilds the grid with that
 * category's meshes, whose buttons load or remove parts through the controller. Shared state
 * (currentCategory, currentParts and _allowMultiples) is set whenever a list is built, and the
 * click, hover and clear handlers read it to decide which buttons look selected. CreateGrid also
 * sizes the scroll arrows, while Back and Reset rebuild the top level and start short coroutines
 * that grey out or restore buttons at fixed child positions.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ButtonGridBuilder : GridBuilder
{
	/// <summary>
	/// Prefab cloned for each top-level category button.
	/// </summary>
	public GameObject _buttonPrefab;
	/// <summary>
	/// Prefab cloned for each mesh button inside an opened category.
	/// </summary>
	public GameObject _subButtonPrefab;
	/// <summary>
	/// Any inspector value is replaced in Start by the first CarBuilderController found in the
	/// scene.
	/// </summary>
	public CarBuilderController _cbc;
	/// <summary>
	/// Shows the heading sprite of the hovered or selected button. Its starting sprite is kept in
	/// _defaultHeading and put back by Back and Reset.
	/// </summary>
	public UISprite _heading;
	public TextureGridBuilder _textureGridBuilder;
	public ColourGridBuilder _colourGridBuilder;
	public GameObject _doneButton;
	public GameObject _leftScrollButton;
	public GameObject _rightScrollButton;
	/// <summary>
	/// Image button components of the two scroll arrows. EnableLeftArrow and EnableRightArrow blank
	/// them by adding a "-blank" suffix to their target sprite.
	/// </summary>
	private UIImageButton lsb;
	private UIImageButton rsb;
	private  ScrollView m_ScrollView;
	private string _defaultHeading;
	/// <summary>
	/// Each mesh list built in ButtonClicked is pushed here.
	/// </summary>
	Stack<List<string[]>> _buttonStack = new Stack<List<string[]>>();
	
	private MeshRenderer[] m_NeonLights;
	/// <summary>
	/// X position of the right arrow at Start. UnCapRightScroller moves the arrow back here.
	/// </summary>
	private float _scrollButtonStartX;
	private GameObject[] m_LensColour;  //LENS FLARE STUFF.
	private GameObject[] m_LEDs;  //LENS FLARE STUFF.
	/// <summary>
	/// Free width between the two arrows, computed in Start. CreateGrid compares the total button
	/// width with it.
	/// </summary>
	private float _scrollButtonDistance = -1;
	
	[HideInInspector]
	public string currentCategory = string.Empty;
	[HideInInspector]
	List<string> currentParts = new List<string>();
	
	public AudioClip tapSound;
	/// <summary>
	/// True only while a mesh list whose entry has _allowMultiple set is shown. It makes a tap
	/// toggle one part instead of replacing the selection.
	/// </summary>
	private bool _allowMultiples;
	/// <summary>
	/// Frame of the last hover-off. ButtonClicked ignores a release that lands in that same frame.
	/// </summary>
	private int _hoverOffFrame;
	/// <summary>
	/// Scroll position saved when a category is opened. MoveDraggable restores it.
	/// </summary>
	private float _dragAmount = 0;
	public SetCarColour setColour;
	public UIPanel _textureWarning;
	/// <summary>
	/// Optional sprite that is shown and hidden together with the scroll arrows.
	/// </summary>
	UISprite _whiteTrickRight;
	
	/// <summary>
	/// Restores the saved scroll only when currentCategory is null, which Back and Reset set. The
	/// initial empty string does not count, so the first display after Start is not moved.
	/// </summary>
	protected override void MoveDraggable() { if (currentCategory == null) _draggable.SetDragAmount(_dragAmount, 0.0f, false); }
	
	// Use this for initialization
	void Start()
	{
		_grid = GetComponent<UIGrid>();
		// Saved before any hover can change the heading, so Back and Reset can restore it.
		_defaultHeading = _heading.spriteName;
		
		DebugEx.Assert(_draggable);
		
		_cbc = (CarBuilderController)FindObjectOfType(typeof(CarBuilderController));
		
		DebugEx.Assert(_cbc);
		
		lsb = _leftScrollButton.GetComponent<UIImageButton>();
		rsb = _rightScrollButton.GetComponent<UIImageButton>();
		
		// The gap between the arrow centres, minus half of each arrow sprite's width. Example:
		// right x 400, left x -400, both sprite scales 60 gives 800 - 30 - 30 = 740.
		_scrollButtonDistance = _rightScrollButton.transform.localPosition.x - _leftScrollButton.transform.localPosition.x - rsb.target.gameObject.transform.localScale.x / 2 - lsb.target.gameObject.transform.localScale.x / 2;
		_scrollButtonStartX = _rightScrollButton.transform.localPosition.x;
		
		// Start needs _scrollButtonDistance before CreateGrid, because CreateGrid uses it to cap
		// or uncap the right arrow.
		List<string[]> buttonList = CBCPartsToButtonList();
		
		CreateGrid(buttonList, _buttonPrefab);
		
		_dragAmount = 0;
		
		// Grid layout goes through CustomGridReposition from here on.
		_grid.RepositionFunction = CustomGridReposition;
		_grid.Reposition();
		
		if (_doneButton != null)
		{
			// The Done button is hidden at the top level and shown when a mesh list or a sub-grid
			// is opened.
			_doneButton.gameObject.SetActiveRecursively(false);
		}

		setColour = (SetCarColour)FindObjectOfType(typeof(SetCarColour));
		
		// Found by name and optional; the arrow helpers skip it when it is missing.
		GameObject whiteTrickRight = GameObject.Find("WhiteTrickRight");
		if (null != whiteTrickRight)
		{
			_whiteTrickRight = whiteTrickRight.GetComponent<UISprite>();
		}
	}
	
	//ConstructButtons
	private List<string[]> CBCPartsToButtonList()
	{
		// Top-level categories are not parts, so nothing is selected and multi-select is off.
		currentParts.Clear();
		_allowMultiples = false;
		List<string[]> buttonList = new List<string[]>();
		
		// Without a controller the grid is built empty.
		if (_cbc == null) return buttonList;
		
		foreach (CarBuilderController.PartEntry part in _cbc._parts)
		{
			// Row layout used by CreateGrid: [0] up sprite, [1] down sprite, [2] name given to the
			// button and used as lookup key, [3] heading sprite.
			buttonList.Add(new string[] { part._buttonTextureUp, part._buttonTextureDown, part._category, part._heading});
		}
		
		return buttonList;
	}
	
	//ConstructList
	private List<string[]> MeshToButtonList(CarBuilderController.PartEntry pe)
	{
		List<string[]> buttonList = new List<string[]>();
		currentParts.Clear();
		
		// Sets the tap behaviour used by ButtonClicked for this list.
		_allowMultiples = pe._allowMultiple;
		
		foreach (CarBuilderController.PartMesh mesh in pe._prefabs)
		{
			// A mesh counts as current when a prefab with the same name is already in the entry's
			// _currentPrefabs. It is recorded even if the mesh then gets no button below.
			bool contained = mesh != null && pe._currentPrefabs.Find(p => { return p.name == mesh.name; }) != null;
			if (contained) currentParts.Add(mesh.name);
				
			if (mesh == null)
			{
				continue;
			}
			else if (mesh != null && !string.IsNullOrEmpty(mesh._prefabLocation))
			{
				// Every mesh button carries the heading that is showing now, so hovering inside a
				// category keeps the category heading.
				buttonList.Add(new string[] { mesh._buttonTextureUp, mesh._buttonTextureDown, mesh.name, _heading.spriteName});
			}
		}
		
		return buttonList;
	}
	
	//PopulateButtons
	private void CreateGrid(List<string[]> buttonList, GameObject prefab)
	{
        //Remove Exisiting
        if (_buttons != null)
        {
		foreach (ButtonGameObject buttonGo in _buttons)
		{
			// Destruction is deferred to the end of the frame. Until then the old buttons stay
			// children of the grid, which is why the coroutines that index children wait before
			// touching them.
			DestroyObject(buttonGo._gameObject); //<- working but delayed
		}
        }
		_buttons = new List<ButtonGameObject>();

		//How big is this
		float combinedWidth = 0;

		//for each in buttonlist
		foreach (string[] strings in buttonList)
		{
			//Clone _buttonPrefab
			GameObject buttonGO = (GameObject)Instantiate(prefab);
			//Add it as child to GO
			buttonGO.transform.parent = gameObject.transform;
			//make it local to parent
			buttonGO.transform.localScale = Vector3.one;
			
			//Find Button<UIImageButton>
			BoxCollider collider = buttonGO.GetComponentInChildren<BoxCollider>();
			// Each lookup takes the first matching component in the clone's hierarchy. Only the
			// image button is asserted, so the prefab must also hold a collider, a sprite and a
			// button sound.
			UIImageButton imageButton = buttonGO.GetComponentInChildren<UIImageButton>();
			UISprite buttonImage = buttonGO.GetComponentInChildren<UISprite>();
			UIButtonSound buttonSound = buttonGO.GetComponentInChildren<UIButtonSound>();
			
			DebugEx.Assert(imageButton);
				
			//Change Sprites
			imageButton.normalSprite = imageButton.target.spriteName = strings[0];
			imageButton.hoverSprite  = imageButton.pressedSprite = strings[1];
			
			//Rename Game Object so CarbuilderController can get at it
			imageButton.transform.parent.name = strings[2];
			imageButton.name = strings[2];
			imageButton.transform.parent.parent.localPosition = new Vector3(0,0,-1);
			imageButton.transform.parent.localPosition = new Vector3(0,0,-1);
			imageButton.enabled = true;
			
			// Every button gets the same 130 by 70 hit box, centred, whatever its sprite size.
			collider.size = new Vector3(130, 70, 1);
			collider.center = new Vector3(0, 0, 0);
			
			buttonImage.MakePixelPerfect();

			// The tap sound plays on press, while ButtonClicked acts on release.
			buttonSound.trigger = UIButtonSound.Trigger.OnPress;
			
			//Add Delegates
			//GameObject go, bool state
			UIEventListener.Get(imageButton.gameObject).onPress += ButtonClicked;
			UIEventListener.Get(imageButton.gameObject).onHover += OnHover;
			
			//Add button to list in GO
			_buttons.Add(new ButtonGameObject(buttonGO, imageButton, strings[3]));

			// A disabled button loses its collider and keeps its colour at half alpha. The
			// coroutines below use the same styling.
			if (ConditionParser.ShouldBeDisabled(imageButton.name))
			{
				buttonGO.GetComponentInChildren<UIImageButton>().collider.enabled = false;
				buttonGO.GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
				new Color(
				buttonGO.GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
				buttonGO.GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
				buttonGO.GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b, 0.5f);
			}
			
			//Get Background or BG Child and make it pixel perfect
			Transform bg = buttonGO.transform.FindChild("BG");

			if (bg != null)
			{
				bg.GetComponentInChildren<UISprite>().MakePixelPerfect();
			}
			else
			{
				bg = buttonGO.transform.FindChild("Background");
				if (bg != null)
					bg.GetComponentInChildren<UISprite>().MakePixelPerfect();
			}
			// Adds one scaled cell width per button. Example: cellWidth 150 at scale 1 with 4
			// buttons gives 600, under a gap of 740, so the right arrow is capped.
			combinedWidth += _grid.cellWidth * _grid.gameObject.transform.localScale.x;
		}
		
		//when ScrollFunction is false
		if (combinedWidth < _scrollButtonDistance)
		{
			CapRightScroller(combinedWidth);
		}
		else
		{
			UnCapRightScroller();
			//scrollview
			_draggable.mLastConstraint = new Vector3(-1, 0, 0);
		}

		// The clear button is only shown here; hiding it is left to Back and Reset.
		if(currentParts.Count > 0)
		{
			ClearButton.ShowClearButton(true);
		}

		// Refreshes every sprite so selected parts show their hover sprite, and stamps
		// _hoverOffFrame.
		OnHover(null, false);
		
	}
	
	private void ButtonClicked(GameObject go, bool press)
	{
		// Acts only on the release half of a tap. The flag is reset on every early return,
		// including a tap's press, so it only blocks a release when it was set after that press.
		if (press || _invalidateNextPress || _hoverOffFrame == Time.frameCount)
		{
			_invalidateNextPress = false;
			return;
		}

		if (_cbc == null) return;
		
		//Find GameObject/Part/Entry
		CarBuilderController.PartEntry partEntry = _cbc._parts.Find(x => x._category == go.name);
		
		//If we can find it 
		//Button is the main cat buttons
		if (partEntry != null)
		{
			// Turns the current scroll into a 0 to 1 fraction. Example: clip width 800 and bounds
			// -1000 to 1000 give limits -600 and 600; localPosition.x 0 gives (0 + 600) / 1200 =
			// 0.5.
			float halfClipWidth = _draggable.clipRange.z * 0.5f;
			float minBoundSum = _draggable.bounds.min.x + halfClipWidth;
			float maxBoundSum = _draggable.bounds.max.x - halfClipWidth;
			
			//set drag amount
			_dragAmount = (-_draggable.transform.localPosition.x - minBoundSum)/(maxBoundSum-minBoundSum);
			
			//and go forward one grid
			if (partEntry._category == "_TEXTURES")
			{
				GoToTextureScrollGrid(false);
			}
			else if (partEntry._category == "_WRAPS")
			{
				GoToTextureScrollGrid(true);
			}
			else if (partEntry._category == "_PAINT")
			{
				GoToPaintScrollGrid();
			}
			else
			{
				// Set before the list is built so later taps and Clear know which part entry to
				// use.
				currentCategory = partEntry._category;
				ClearGrid();

				List<string[]> partList = MeshToButtonList(partEntry);
				_buttonStack.Push(partList);
				CreateGrid(partList, _subButtonPrefab);

				// The new list starts scrolled to the beginning.
				_draggable.ResetPosition();
				_grid.Reposition();
				_grid.repositionNow = true;

				if (_doneButton != null)
				{
					_doneButton.gameObject.SetActiveRecursively(true);
				}
				// Any category whose name contains FULLBODYKIT shows the texture warning panel;
				// nothing in this class hides it.
				if (currentCategory.Contains("FULLBODYKIT"))
				{
					_textureWarning.gameObject.SetActiveRecursively(true);
				}
			}
		}
		else if (_allowMultiples)
		{
			// Multi-select toggles. A part already on the car is removed, otherwise it is loaded
			// and added.
			if (currentParts.Contains(go.name))
			{
				ClearMesh(_cbc._parts.Find(cat => cat._category == currentCategory), go.name);
				currentParts.Remove(go.name);
				
				// The light groups are matched by substrings in the part name, so one name can
				// switch off more than one group.
				if (go.name.Contains("NEON"))
				{
					DisableNeonLights();
				}
				
				if (go.name.Contains ("LED"))
				{
					DisableLights ();
				}
				
				if (go.name.Contains ("HALO"))
				{
					DisableHalo ();
				}
			}
			else
			{
				currentParts.Add(go.name);
				LoadPart(_cbc._car, _cbc._parts.Find(cat => cat._category == currentCategory), go.name, currentCategory);
			}
		}
		else
		{
			// Single select replaces the whole selection with the tapped part before loading it.
			currentParts.Clear();
			currentParts.Add(go.name);
			LoadPart(_cbc._car, _cbc._parts.Find(cat => cat._category == currentCategory), go.name, currentCategory);
		}
		// Highlights the tapped button together with the selected parts and updates the heading.
		OnHover(go, true);
	}
	
	private void ClearMesh(CarBuilderController.PartEntry part, string meshName)
	{
		// Removes the first current prefab with the given name, calling Destroys on it when one is
		// found.
		CarBuilderController.PartMesh mesh = part._currentPrefabs.Find(p => { return p.name == meshName; });
		if (mesh != null) mesh.Destroys();
		part._currentPrefabs.Remove(mesh);
	}

	//GoBack()
	public override void Back()
	{
		//destroy the existing objects in the grid and dereference
		ClearGrid();
		// A null category lets MoveDraggable restore the scroll saved when the category was
		// opened.
		currentCategory = null;

		//Populate list
		List<string[]> partList = CBCPartsToButtonList();
		
		CreateGrid(partList, _buttonPrefab);

		//Switch heading to previous object
		_heading.spriteName = _defaultHeading;
		_heading.MakePixelPerfect();
		
		//Textures
		GameObject fullKit1 = GameObject.Find("Full kit 1 Model");
		GameObject fullKit2 = GameObject.Find("Full kit 2 Model");
		GameObject fullKit3 = GameObject.Find("Full kit 3 Model");
		
		//Hide Textures on Back
		if (fullKit1 != null || fullKit2 != null || fullKit3 != null)
			StartCoroutine(coHideTexture());
		
		GameObject fullKit4 = GameObject.Find("Full_Kit_4_Rally Model");
		if (fullKit4 != null)
			StartCoroutine(coHideGridParts());
			
		GameObject wideWheelArches = GameObject.Find("Wide wheel arches Model");
		if (wideWheelArches != null)
			StartCoroutine(coHideRims());

		_draggable.ResetPosition();
		_grid.Reposition();
		_grid.repositionNow = true;

		if (_doneButton != null)
		{
			_doneButton.gameObject.SetActiveRecursively(false);
		}

		// Back always hides the clear button, whatever is still selected.
		ClearButton.ShowClearButton(false);
	}

	IEnumerator coHideRims()
	{
		// Waits at least one frame, so the children that CreateGrid destroyed are gone and the
		// child indices count only the new buttons.
		yield return new WaitForSeconds(0.05f);
		_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().collider.enabled = false;
		_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			0.5f);
	}
	
	/// <summary>
	/// Greys out the top-level buttons at child indices 1, 2, 3 and 8, in the same way CreateGrid
	/// styles disabled buttons.
	/// </summary>
	IEnumerator coHideGridParts()
	{
		yield return new WaitForSeconds(0.05f);
		_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().collider.enabled = false;
		_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			0.5f);
		_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().collider.enabled = false;
		_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			0.5f);
		_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().collider.enabled = false;
		_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			0.5f);
		_grid.transform.GetChild(8).GetComponentInChildren<UIImageButton>().collider.enabled = false;
		_grid.transform.GetChild(8).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(8).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(8).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(8).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			0.5f);
	}
	
	/// <summary>
	/// Greys out the top-level buttons at child indices 1, 2, 10, 6 and 12.
	/// </summary>
	IEnumerator coHideTexture()
	{
		yield return new WaitForSeconds(0.05f);
		_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().collider.enabled = false;
		_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			0.5f);
		_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().collider.enabled = false;
		_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			0.5f);
		_grid.transform.GetChild(10).GetComponentInChildren<UIImageButton>().collider.enabled = false;
		_grid.transform.GetChild(10).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(10).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(10).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(10).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			0.5f);
		_grid.transform.GetChild(6).GetComponentInChildren<UIImageButton>().collider.enabled = false;
		_grid.transform.GetChild(6).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(6).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(6).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(6).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			0.5f);
		_grid.transform.GetChild(12).GetComponentInChildren<UIImageButton>().collider.enabled = false;
		_grid.transform.GetChild(12).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(12).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(12).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(12).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			0.5f);
	}
	
	/// <summary>
	/// Does the same rebuild as Back, but skips the scene checks and starts coShowButtons, which
	/// re-enables the buttons those checks can disable.
	/// </summary>
	public void Reset()
	{
		//destroy the existing objects in the grid and dereference
		ClearGrid();
		currentCategory = null;
		//Populate list
		List<string[]> partList = CBCPartsToButtonList();
		
		CreateGrid(partList, _buttonPrefab);
		
		//Switch heading to previous object
		_heading.spriteName = _defaultHeading;
		_heading.MakePixelPerfect();
		
		StartCoroutine(coShowButtons());
		_draggable.ResetPosition();
		_grid.Reposition();
		_grid.repositionNow = true;
		
		if (_doneButton != null)
		{
			_doneButton.gameObject.SetActiveRecursively(false);
		}
		
		ClearButton.ShowClearButton(false);
	}
	
	/// <summary>
	/// Restores the collider and full alpha at every index that coHideTexture, coHideGridParts and
	/// coHideRims disable. It also undoes greying from ConditionParser at those positions.
	/// </summary>
	IEnumerator coShowButtons()
	{
		yield return new WaitForSeconds(0.05f);
		_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().collider.enabled = true;
		_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(1).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			1);
		_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().collider.enabled = true;
		_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(2).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			1);
		_grid.transform.GetChild(10).GetComponentInChildren<UIImageButton>().collider.enabled = true;
		_grid.transform.GetChild(10).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(10).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(10).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(10).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			1);
		_grid.transform.GetChild(6).GetComponentInChildren<UIImageButton>().collider.enabled = true;
		_grid.transform.GetChild(6).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(6).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(6).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(6).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			1);
		_grid.transform.GetChild(12).GetComponentInChildren<UIImageButton>().collider.enabled = true;
		_grid.transform.GetChild(12).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(12).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(12).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(12).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			1);
		_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().collider.enabled = true;
		_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(3).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			1);
		_grid.transform.GetChild(8).GetComponentInChildren<UIImageButton>().collider.enabled = true;
		_grid.transform.GetChild(8).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color =
		new Color(
			_grid.transform.GetChild(8).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.r,
			_grid.transform.GetChild(8).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.g,
			_grid.transform.GetChild(8).GetComponentInChildren<UIImageButton>().GetComponentInChildren<UISprite>().color.b,
			1);
	}
	
	public override void Clear()
	{
		// Clears the category whose mesh list is showing; at the top level the category is null.
		ClearButtonClicked(currentCategory);
	}
	private void ClearButtonClicked(string category)
	{
		// For each selected part whose "<name> Model" object exists, the whole category is cleared
		// in the controller and its special cases run. This repeats once per part found.
		foreach (string go in currentParts)
		{
			GameObject meshFind = GameObject.Find(go + " Model");
			
			if (meshFind != null)
			{
				_cbc.ClearList(category);
				SpecialCases(category);
			}
		}
		
		// The selection is emptied even for parts whose model was not found.
		currentParts.Clear();
		OnHover(null, false);

		//fix up originals twice for textures
		ConditionParser.FixUpOriginals(_cbc);
		ConditionParser.FixUpOriginals(_cbc);
	}
	
	public override void SpecialCases(string cat)
	{
		SpecialCasesMethod(cat);
	}
	
	private void SpecialCasesMethod(string category)
	{
		// Only these two category keys switch lights off; any other category does nothing here.
		switch (category)
		{
		case "Assets/Resources/20TH Models/HEADLIGHT FBX":
			DisableAllLights();
			break;						
		case "All":	
			ReturnToOriginal();
			break;
		default:
			break;
		}
	}
	
	private void ReturnToOriginal()
	{
		DisableAllLights();
	}
	
	/// <summary>
	/// Leaves the halo flares enabled but sets their colour alpha to 0.
	/// </summary>
	private void DisableHalo()
	{
		for (int i = 0; i < cachedLensColour.Length; i++)
		{
			cachedLensColour[i].GetComponent<LensFlare>().color = new Color(3.0F, 3.0F, 3.0F, 0.0F); 
		}
	}

	/// <summary>
	/// Turns off the LED lens flare components.
	/// </summary>
	private void DisableLights()
	{
		for (int i = 0; i < cachedLEDs.Length; i++)
		{
			cachedLEDs[i].GetComponent<LensFlare>().enabled = false; 
		}
	}
	
	/// <summary>
	/// Hides every neon renderer without removing it.
	/// </summary>
	private void DisableNeonLights()
	{
		foreach (MeshRenderer mr in cachedNeonLights)
		{
			mr.enabled = false;
		}
	}
	
	/// <summary>
	/// Runs all three light helpers above, in order.
	/// </summary>
	private void DisableAllLights()
	{
		for (int i = 0; i < cachedLEDs.Length; i++)
		{
			cachedLEDs[i].GetComponent<LensFlare>().enabled = false; 
		}
		
		for (int i = 0; i < cachedLensColour.Length; i++)
		{
			cachedLensColour[i].GetComponent<LensFlare>().color = new Color(3.0F, 3.0F, 3.0F, 0.0F); 
		}
		
		foreach (MeshRenderer mr in cachedNeonLights)
		{
			mr.enabled = false;
		}
	}
	
	public void LoadPart(GameObject car, CarBuilderController.PartEntry part, string name, string category)
	{
		// Turns the name into an index in _prefabs, skipping null entries. A name that is not
		// found gives -1, which is passed on to the controller.
		_cbc.LoadPart(car, part, part._prefabs.FindIndex(x => {if (x == null) return false; return x.name == name;}), category);
	}
	
	private void OnHover(GameObject go, bool isOver)
	{	
		// Hover-off: each button shows its hover sprite when selected and its normal sprite
		// otherwise.
		if (!isOver)
		{
			_hoverOffFrame = Time.frameCount;
			foreach (ButtonGameObject go2 in _buttons)
			{
				if (!currentParts.Contains(go2._button.gameObject.name))
				{
					go2._button.target.spriteName = go2._button.normalSprite;
				}
				else
				{
					go2._button.target.spriteName = go2._button.hoverSprite;
				}
			}
		}
		else
		{
			foreach (ButtonGameObject go2 in _buttons)
			{
				// Hover-on: the hovered button and every selected button show the hover sprite.
				// The heading is set from each one in _buttons order, so the last of them wins.
				if (go != go2._button.gameObject && !currentParts.Contains(go2._button.gameObject.name))
				{
					go2._button.target.spriteName = go2._button.normalSprite;
				}
				else
				{
					go2._button.target.spriteName = go2._button.hoverSprite;
					
					if (_heading != null && go2._heading != null)
					{
						_heading.enabled = true;
						_heading.spriteName = go2._heading;
						_heading.MakePixelPerfect();
					}
					else
					{
						// A highlighted button with no heading hides the heading sprite.
						_heading.enabled = false;
					}
				}
				
				// Resizes every button sprite, but only in the hover-on pass.
				go2._button.target.MakePixelPerfect();
			}
		}
	}
	
	/// <summary>
	/// Gives the texture grid a reference back to this grid, sets wrap or texture mode, shows that
	/// grid and hides this one.
	/// </summary>
	private void GoToTextureScrollGrid(bool wrapMode)
	{
		//set the buttongrid for textures as this grid
		_textureGridBuilder.buttonGrid = this;
		_textureGridBuilder.SetMode(wrapMode);
		_textureGridBuilder.Enable(true);
		Enable(false);
	}
	
	private void GoToPaintScrollGrid()
	{
		_colourGridBuilder.buttonGrid = this;
		_colourGridBuilder.Enable(true);
		Enable(false);
	}

	public override void Enable(bool enable)
	{
		// The Done button is always shown in the opposite state to this grid.
		gameObject.SetActiveRecursively(enable);

		if (_doneButton != null)
		{
			_doneButton.gameObject.SetActiveRecursively(!enable);
		}
	}
	
	void UnCapRightScroller()
	{
		// Puts the right arrow back where it was at Start, turns dragging on and shows both
		// arrows.
		_rightScrollButton.transform.localPosition = new Vector3(_scrollButtonStartX, _rightScrollButton.transform.localPosition.y, _rightScrollButton.transform.localPosition.z);
		_draggable.enabled = true;
		EnableLeftArrow(true);
		EnableRightArrow(true);

		if (null != _whiteTrickRight)
		{
			_whiteTrickRight.enabled = true;
		}
	}
	
	//uisprite needs localscale and getcomponent mind!?
	void CapRightScroller(float width)
	{
		float lsb_boundary = _leftScrollButton.transform.localPosition.x + lsb.target.gameObject.transform.localScale.x / 2;
		float rsb_boundry = lsb_boundary + width + rsb.target.gameObject.transform.localScale.x / 2;
		_rightScrollButton.transform.localPosition = new Vector3(rsb_boundry, _rightScrollButton.transform.localPosition.y, _rightScrollButton.transform.localPosition.z);
		
		_draggable.enabled = false;
		EnableLeftArrow(false);
		EnableRightArrow(false);

		if (null != _whiteTrickRight)
		{
			_whiteTrickRight.enabled = false;
		}
	}
	
	 /// <summary>
	 /// Looked up on the parent once and then cached.
	 /// </summary>
	 public ScrollView cachedScrollView
    {
		get
		{
			if (m_ScrollView == null)
			{
				m_ScrollView = transform.parent.GetComponent<ScrollView>();
			}
			return m_ScrollView;
		}
	}
	
	void Update ()
	{
		// Only runs while dragging is on, so a capped grid keeps both arrows blank. A negative
		// constraint blanks the left arrow, a positive one blanks the right, and zero shows both.
		if(_draggable.enabled)
		{
			if(_draggable.mLastConstraint.x < 0)
			{
				EnableLeftArrow(false);
			}
			else
			{
				EnableLeftArrow(true);
			}
			
			if(_draggable.mLastConstraint.x > 0)
			{
				EnableRightArrow(false);
			}
			else
			{
				EnableRightArrow(true);
			}
		}
	}
	
	public void EnableRightArrow(bool enable)
	{
		if (!enable)
		{
			// The "blank" ending check keeps the suffix from being added twice. The collider is
			// switched together with the sprite.
			if (!rsb.target.spriteName.EndsWith("blank"))
			{
				rsb.target.spriteName += "-blank";
				rsb.GetComponent<BoxCollider>().enabled = false;
			}
		}
		else
		{
			if (rsb.target.spriteName.EndsWith("blank"))
			{
				// Removing "-blank" brings back the base sprite name, and the collider is
				// re-enabled with it.
				rsb.target.spriteName = rsb.target.spriteName.Replace("-blank", string.Empty);
				rsb.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}

	public void EnableLeftArrow(bool enable)
	{
		if (!enable)
		{
			// Same rules as EnableRightArrow, applied to the left arrow.
			if (!lsb.target.spriteName.EndsWith("blank"))
			{
				lsb.target.spriteName += "-blank";
				lsb.GetComponent<BoxCollider>().enabled = false;
			}
		}
		else
		{
			if (lsb.target.spriteName.EndsWith("blank"))
			{
				lsb.target.spriteName = lsb.target.spriteName.Replace("-blank", string.Empty);
				lsb.GetComponent<BoxCollider>().enabled = true;
			}
		}
	}

	public GameObject[] cachedLensColour //LENS FLARE STUFF.
	{
		get
		{
			// Tagged objects are found on first use and cached. Objects tagged later are not
			// picked up, because the cached array stays non-null even when it is empty.
			if (m_LensColour == null)
			{
				m_LensColour = GameObject.FindGameObjectsWithTag("LensFlares"); 
			}
			return m_LensColour;
		}
	}
	
	public GameObject[] cachedLEDs //LENS FLARE STUFF.
	{
		get
		{
			if (m_LEDs == null)
			{
				// Cached on first use in the same way as the lens colour list.
				m_LEDs = GameObject.FindGameObjectsWithTag("LEDs"); 
			}
			return m_LEDs;
		}
	}
	
	public MeshRenderer[] cachedNeonLights 
	{
		get
		{
			if (m_NeonLights == null)
			{
				// Cached from the children of the object named "Neon Lights" the first time a
				// light helper needs it.
				m_NeonLights = GameObject.Find("Neon Lights").GetComponentsInChildren<MeshRenderer>();
			}
			return m_NeonLights;
		}
	}

}
