/*
 * Builds a car from prefab parts grouped into categories, where each PartEntry holds its PartMesh
 * options and the list currently on the car. LoadPart, ResetCar, RemoveRims and ClearList change
 * that list, and PartMesh spawns or destroys the models. Each of these methods then runs the same
 * follow-up: ApplyMetaData repositions the car from the loaded parts, RatingsController
 * recalculates, and ConditionParser fixes up originals and meshes. PartMesh.Instantiate also
 * switches neon, lens flares, layers and colouring according to its flags.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class CarBuilderController : MonoBehaviour {

	[Serializable]
	public abstract class Part {

		public string _buttonTextureUp;
		public string _buttonTextureDown;
		public string _heading;

		public int _safetyRating;
		public int _co2Rating;
	}

	[Serializable]
	public class PartMesh : Part {

		public SetCarColour setColour;
		public CarBuilderController cbc;
		public GameObject[] lensColour;
		public string _prefabLocation;
		public float _height;
		public float _depth;
		public float _xPos;
		public bool _allowMultiple;
		public bool _locked;
		public bool _dontApplyTexture;
		public bool _showNeon;
		public bool _LEDs;
		public bool _changeLensColor;
		public GameObject _instantiatedPrefab;

		/// <summary>
		/// Text after the last "/", e.g. "Parts/Wheels/ALLOYS_X" gives "ALLOYS_X"; with no "/"
		/// LastIndexOf returns -1, so the whole path is returned.
		/// </summary>
		public string name{ get{ return _prefabLocation.Substring( (_prefabLocation.LastIndexOf("/") + 1) ); }}
		
		public void Instantiate( GameObject car, string category ) {

			// Replaces any model this part already spawned, so one PartMesh owns at most one
			// instance.
			if(_instantiatedPrefab != null) {
				Destroys();
			}

			Resources.UnloadUnusedAssets();
			GC.Collect();

			var prefab = Resources.Load(_prefabLocation);

			DebugEx.Assert(prefab);

			_instantiatedPrefab = UnityEngine.Object.Instantiate( prefab ) as GameObject;
			_instantiatedPrefab.name = name + " Model";

			// Parented under the car's "Tordavik 208 Full" child, zeroed, unit scale, with the
			// parent's local rotation copied onto the child.
			_instantiatedPrefab.transform.parent = car.transform.Find("Tordavik 208 Full").transform;
			
			_instantiatedPrefab.transform.localPosition = new Vector3(0,0,0);
			_instantiatedPrefab.transform.localRotation = _instantiatedPrefab.transform.parent.localRotation;
			_instantiatedPrefab.transform.localScale = Vector3.one;

			if(_showNeon)
			{
				foreach(MeshRenderer mr in cachedNeonLights)
				{
					mr.enabled = true;
				}
			}

			if(_locked)
			{
				_instantiatedPrefab.tag = "Locked";
			}
			else
			{
				_instantiatedPrefab.tag = "Changeable";
			}

			if(_LEDs)
			{
				lensColour = GameObject.FindGameObjectsWithTag("LEDs");
				for (var i = 0; i < lensColour.Length; i++)
				{
					lensColour[i].GetComponent<LensFlare>().enabled = true;
				}
			}

			if(_changeLensColor)
			{
				lensColour = GameObject.FindGameObjectsWithTag("LensFlares");
				for (var i = 0; i < lensColour.Length; i++)
				{
					lensColour[i].GetComponent<LensFlare>().color = new Color(0.3f, 0.4f, 0.8f, 0.0f);
				}
			}

			setColour = FindObjectOfType(typeof(SetCarColour)) as SetCarColour;

			// The model and every descendant go to layer 8 (GetComponentsInChildren includes the
			// root). Names containing "PARAMIRRORS" then move to layer 9 instead of being
			// retextured. Unflagged models go through setColour.Set().
			if(_dontApplyTexture)
			{
				_instantiatedPrefab.gameObject.layer = 8;
				Transform[] children = _instantiatedPrefab.gameObject.GetComponentsInChildren<Transform>();
				
				foreach (Transform child in children)
				{
					child.gameObject.layer = 8;
				}
				
				if(category.Contains("FULL"))
				{
					setColour.SetFullBodyKit();
				}
				
				if(_instantiatedPrefab.name.Contains("PARAMIRRORS"))
				{
					_instantiatedPrefab.gameObject.layer = 9;
					
					foreach (Transform child in children)
					{
						child.gameObject.layer = 9;
					}
				}
				else
				{
					setColour.SetTextureNew(_instantiatedPrefab.name);
				}
			}
			else
			{
				setColour.Set();
			}



			//naughty hax for rims to be able to override the meshrenderer materials
			if (name == "ALLOYS_BIGWHEELS_ALLOYS1")
			{
				for (int i = 0, j = 44; i < 4; i++, j++)
				{
					// For i = 0..3 and j = 44..47 this builds
					// "ALLOYS_BIGWHEELS_ALLOYS1/Group044/rim001" through ".../Group047/rim004";
					// missing children are skipped.
					string rimRoot = string.Format(name + "/Group0{1}/rim00{0}", i + 1, j);
					var rim = _instantiatedPrefab.transform.FindChild(rimRoot);
					if (null != rim)
						rim.gameObject.layer = 20;
				}
			}
			else if (name == "SPOILER_CAPE_SPOILER4")
			{
				var capeMesh = _instantiatedPrefab.transform.FindChild("Plane001");
				if (null != capeMesh)
					capeMesh.gameObject.layer = 20;
			}

			// Runs after every instantiation and removes these two named objects whenever present.
			GameObject g1 = GameObject.Find("Tordavik_012");
			if (g1 != null) {
				Destroy(g1);
			}
			
			GameObject g2 = GameObject.Find("Tordavik_011");
			if (g2 != null) {
				Destroy(g2);
			}
			

		}

		/// <summary>
		/// Leaves this PartMesh in its entry's _currentPrefabs; callers clear that list themselves.
		/// </summary>
		public void Destroys() {
			Destroy(_instantiatedPrefab);
			_instantiatedPrefab = null;
			Resources.UnloadUnusedAssets();
		}

		/// <summary>
		/// Found once on first use and cached per PartMesh; a "Neon Lights" object must exist by
		/// then.
		/// </summary>
		MeshRenderer[] m_NeonLights;
		public MeshRenderer[] cachedNeonLights
		{
			get
			{
				if( m_NeonLights == null )
					m_NeonLights = GameObject.Find("Neon Lights").GetComponentsInChildren<MeshRenderer>();
				return m_NeonLights;
			}
		}
	}

	[Serializable]
	public class PartEntry : Part {

		public string _category;
		public bool _allowMultiple;
		public List<PartMesh> _prefabs;
		public string[] _prefabNames;
		public int _currentIndex = 2;
		/// <summary>
		/// PartMeshes currently on the car, read by ApplyMetaData and RatingsController.
		/// </summary>
		public List<PartMesh> _currentPrefabs = new List<PartMesh>();
	}

	public int _startIndex = 1;
	public GameObject _car;
	public UIAtlas _buttonAtlas;
	public UIAtlas _meshAtlas;
	public string _thumbTexturesDirectory;
	[HideInInspector] public List<PartEntry> _parts;
	[HideInInspector] public List<string> _textureMaterialNames;
	[HideInInspector] public List<string> _wrapMaterialNames;
	public bool _DebugUI;
	public Lines _lines;

	string[] _partNames;
	int _currentPartSelection;

	/// <summary>
	/// Entries without _allowMultiple lose every loaded model first. An index at or past the end of
	/// _prefabs stops there, leaving the entry empty and _currentIndex unchanged. An option with an
	/// empty _prefabLocation is still recorded, so it counts for metadata and ratings without
	/// spawning a model.
	/// </summary>
	public void LoadPart( GameObject car, PartEntry part, int newIndex, string category ) {
		if(!part._allowMultiple && part._currentPrefabs.Count > 0) {
			foreach(PartMesh pm in part._currentPrefabs) {
				pm.Destroys();
			}
			part._currentPrefabs.Clear();
		}

		if(newIndex >= part._prefabs.Count) {
			return;	
		}
		
		if(part._prefabs[newIndex] != null) {
			PartMesh pm = part._prefabs[newIndex];
			if(!string.IsNullOrEmpty(pm._prefabLocation))
			{
				pm.Instantiate(car, category);
			}
			part._currentPrefabs.Add(pm);
		}
		part._currentIndex = newIndex;

		ApplyMetaData(car);

		ClearButton.ShowClearButton(true);

		RatingsController.Get.Recalculate();

		ConditionParser.FixUpOriginals( this );
		ConditionParser.FixUpMeshes( this );
	}

	/// <summary>
	/// Grid builders step back before models are destroyed. Special cases and buttons are reset
	/// next. Position, ratings and conditions are then recomputed from the emptied lists before
	/// this object's colour is restored.
	/// </summary>
	public void ResetCar()
	{
		foreach (GridBuilder gb in FindObjectsOfType(typeof(GridBuilder)))
		{
			gb.Back();
		}
		
		foreach(PartEntry pe in _parts) {
			foreach(PartMesh pm in pe._currentPrefabs) {
				pm.Destroys();
			}
			pe._currentPrefabs.Clear();
		}

		foreach (GridBuilder gb in FindObjectsOfType(typeof(GridBuilder)))
		{
			gb.SpecialCases( "All" );
		}

		ButtonGridBuilder buildButtons = FindObjectOfType(typeof(ButtonGridBuilder)) as ButtonGridBuilder;
		if( buildButtons != null )
		{
			buildButtons.Reset();
		}

		ApplyMetaData(_car);
		
		RatingsController.Get.Recalculate();

		ConditionParser.FixUpOriginals( this );
		ConditionParser.FixUpMeshes( this );

		var sc = transform.GetComponent<SetCarColour>();
		if (sc != null)
			sc.SetOriginal();
	}

	public void RemoveRims(string cat)
	{
		foreach(PartEntry pe in _parts)
		{
			// Only the rim category path matches; any other cat clears nothing but still triggers
			// the recomputation.
			if(pe._category == cat && cat == "Assets/Resources/20TH Models/RIM FBX")
			{
				foreach(PartMesh pm in pe._currentPrefabs)
				{
					pm.Destroys();
				}
				pe._currentPrefabs.Clear();
			}
		}

		ApplyMetaData(_car);

		RatingsController.Get.Recalculate();
		
		ConditionParser.FixUpOriginals( this );
		ConditionParser.FixUpMeshes( this );
	}
	
	public void ClearList(string cat)
	{
		foreach(PartEntry pe in _parts)
		{
			if(pe._category == cat)
			{
				foreach(PartMesh pm in pe._currentPrefabs)
				{
					pm.Destroys();
				}
				pe._currentPrefabs.Clear();
			}
		}

		ApplyMetaData(_car);

		RatingsController.Get.Recalculate();
		
		ConditionParser.FixUpOriginals( this );
		ConditionParser.FixUpMeshes( this );
	}

	/// <summary>
	/// Takes the largest _height, smallest _depth and largest _xPos over loaded parts, starting
	/// from 0, -1.04 and 1.35; e.g. depths -1.2 and -0.9 give -1.2. Height lifts the body locally;
	/// xPos and depth set the world x and z of the "Car" child.
	/// </summary>
	public void ApplyMetaData(GameObject car) {
		Transform carTransform = car.transform.Find("Tordavik 208 Full").transform;
		Transform inGameCar = this.transform.Find("Car").transform;
		
		float height = 0.0f;
		float depth = -1.04f; 
		float xPos = 1.35f;
		
		foreach(PartEntry pe in _parts) {
			foreach(PartMesh pm in pe._currentPrefabs) {
				if(pm._height > height) {
					height = pm._height;
				}
				if(pm._depth < depth) {
					depth = pm._depth;
				}
				if(pm._xPos > xPos) {
					xPos = pm._xPos;
				}
			}
		}

		carTransform.localPosition = new Vector3(carTransform.localPosition.x, height, carTransform.localPosition.z);

		inGameCar.position = new Vector3(xPos, inGameCar.position.y, depth);
	}

	/// <summary>
	/// Loads option 0 of every entry, first removing loaded models from single-choice entries.
	/// </summary>
	public void HideAll() {
		for(int i = 0; i < _parts.Count; i++) {
			LoadPart(_car, _parts[i], 0, string.Empty);
		}
	}


	public void Randomise() {
		
		// Integer Random.Range excludes the maximum, so the index is 1 to Count-1; a one-option
		// entry gets 1, which LoadPart treats as out of range and only clears.
		for(int i = 0; i < _parts.Count; i++) {
			LoadPart (_car, _parts[i], UnityEngine.Random.Range(1, _parts[i]._prefabs.Count), _parts [i]._category);
		}
	}


	MeshRenderer[] m_NeonLights;
	public MeshRenderer[] cachedNeonLights
	{
		get
		{
			if( m_NeonLights == null )
				m_NeonLights = GameObject.Find("Neon Lights").GetComponentsInChildren<MeshRenderer>();
			return m_NeonLights;
		}
	}
}
