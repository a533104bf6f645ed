/*
 * Recolours and resets the paint materials of a car model found by name. It walks that model's
 * transforms tagged "Changeable" and changes only mesh renderers whose first material name
 * contains "Changeable". Swatch buttons built by ColourGridBuilder call OnClick to tint those
 * materials with the swatch sprite's colour. The reset methods copy materials or colours from the
 * renderer at "Back Bumper/Trunk" or from a loaded resource. ColourGridBuilder.Enable supplies
 * buttonGrid and its Clear calls SetTextureOriginal, while SetFullBodyKit defers its work to the
 * Wait coroutine, which uses the renderer list Start collected.
 */
using System;
using UnityEngine;
using System.Collections;
using System.Linq;

public class SetCarColour : MonoBehaviour
{
	
    // The main car in the editor
    public GameObject _car;

	/// <summary>
	/// Hidden from the inspector because ColourGridBuilder.Enable assigns it to every SetCarColour
	/// child; the _Done button uses it to show the grid again.
	/// </summary>
	[HideInInspector]
    public ButtonGridBuilder buttonGrid;
	
	// Cached
	public Material colourTintOriginal;
	
	/// <summary>
	/// May be set in the inspector, but Start replaces it with the object tagged "FullBodyKit", or
	/// null if there is none.
	/// </summary>
	public GameObject _originalFullbodyKit;
	[HideInInspector]
	public MeshRenderer [] originalMeshRenderer;
    /// <summary>
    /// When true, Start first reads renderers from the inspector-assigned kit; a kit found by tag
    /// then replaces that list.
    /// </summary>
    public bool builderController;
	
	/// <summary>
	/// This is a crap-o-licious bug fix lockdown thing!
	/// </summary>
	public bool _fullbodykitadded;
	
	#region Methods
	
	private void Start()
	{
		if(builderController)
		{
			originalMeshRenderer = _originalFullbodyKit.GetComponentsInChildren<MeshRenderer>();
		}

		_originalFullbodyKit = GameObject.FindGameObjectWithTag( "FullBodyKit" );

		// With no tagged kit, originalMeshRenderer keeps any list read above or stays null, and
		// Wait's loop over it then throws.
		if ( _originalFullbodyKit != null )
		{
			originalMeshRenderer = _originalFullbodyKit.GetComponentsInChildren<MeshRenderer>();
		}
	}

	

	/// <summary>
	/// Copies paint from the reference renderer onto the car's changeable renderers. With several
	/// materials, slot 0 takes the reference's first colour, and slot 1 follows only if its name
	/// matches slot 0. A single material is swapped for the reference's first material.
	/// </summary>
	public void SetTextureNew(string partName)
	{
		
		GameObject _newCar = GameObject.Find("Tordavik 208 Full");
		
		Material [] originalMaterials = GameObject.Find("Back Bumper/Trunk").GetComponent<MeshRenderer>().materials;


		
		// Iterate over the main mesh bits
		
		Transform [] meshesLevelOne = _newCar.GetComponentsInChildren<Transform>();
		
		
		
		
		
		// GetComponentsInChildren includes the object itself and all descendants, so a renderer
		// beneath nested tagged transforms is reached more than once.
		foreach (Transform mo in meshesLevelOne)
		
		{
			
			
			
			
			
			if(mo.tag == "Changeable")
			
			{
				
				Transform[] meshesLevelTwo = mo.GetComponentsInChildren<Transform>();
				
				foreach(Transform mt in meshesLevelTwo)				
				{
					if(mt.tag == "Changeable")
					{
						MeshRenderer [] meshesLevelThree = mt.GetComponentsInChildren<MeshRenderer>();
						foreach(MeshRenderer m3 in meshesLevelThree)
						{
							// Part names without "SPOILER" take the colour-only path; for
							// spoilers, the multi-material case also replaces the whole array with
							// the reference renderer's array.
							if(!partName.Contains("SPOILER"))
							{
								
								if(m3.material.name.Contains("Changeable"))
								{
									
									if(m3.materials.Length>1)
									{
										
										m3.materials[0].color = originalMaterials[0].color;
										if(m3.materials[0].name == m3.materials[1].name)
										{
											m3.materials[1].color = originalMaterials[0].color;
										}
									}
									else
									{
		  								m3.material = originalMaterials[0];
									}
								}
							}
							else
							{
								if(m3.material.name.Contains("Changeable"))
								{
									
									if(m3.materials.Length>1)
									{
										
										m3.materials[0].color = originalMaterials[0].color;
										if(m3.materials[0].name == m3.materials[1].name)
										{
											m3.materials[1].color = originalMaterials[0].color;
										}
										m3.materials = originalMaterials;
									}
									else
									{
		  								m3.material = originalMaterials[0];
									}
									
									
								}
							}
							
							
							
							
						}
					}
				}
			}
		}
	}
	
	
	
	
	/// <summary>
	/// Like the non-spoiler path of SetTextureNew, but picks second-level transforms by layer 0
	/// rather than by tag. Single-material renderers get the reference's whole material array, not
	/// just its first material.
	/// </summary>
	public void Set()
	{
		
		GameObject _newCar = GameObject.Find("Tordavik 208 Full");
		
		Material [] originalMaterials = GameObject.Find("Back Bumper/Trunk").GetComponent<MeshRenderer>().materials;


		
		// Iterate over the main mesh bits
		
		Transform [] meshesLevelOne = _newCar.GetComponentsInChildren<Transform>();
		
		
		
		
		
		foreach (Transform mo in meshesLevelOne)
		
		{
			
			
			
			
			
			if(mo.tag == "Changeable")
			
			{
				
				Transform[] meshesLevelTwo = mo.GetComponentsInChildren<Transform>();
				
				foreach(Transform mt in meshesLevelTwo)				
				{
					if(mt.gameObject.layer == 0)
					{
						MeshRenderer [] meshesLevelThree = mt.GetComponentsInChildren<MeshRenderer>();
						foreach(MeshRenderer m3 in meshesLevelThree)
						{
							
							
							
							if(m3.material.name.Contains("Changeable"))
							{
								
								if(m3.materials.Length>1)
								{
									
									m3.materials[0].color = originalMaterials[0].color;
									if(m3.materials[0].name == m3.materials[1].name)
									{
										m3.materials[1].color = originalMaterials[0].color;
									}
								}
								else
								{
	  								m3.materials = originalMaterials;
							
				  				}
							}
						}
					}
				}
			}
		}	
	}	
	

	
	/// <summary>
	/// Runs 0.1 seconds after SetFullBodyKit starts it, hides the "Ears" object if one exists, and
	/// gives every changeable renderer the reference renderer's first material in both of two
	/// slots.
	/// </summary>
	IEnumerator Wait()
	{
		
		yield return new WaitForSeconds(0.1f);
		
		
		GameObject ears = GameObject.Find("Ears");
		
		if(ears != null)
		{
			ears.gameObject.SetActiveRecursively(false);
		}

		
	
		GameObject mainCar = GameObject.Find("Tordavik 208 Full");
	
		Material currMaterial = GameObject.Find("Back Bumper/Trunk").GetComponent<MeshRenderer>().material;


	
	
	
	
	
		Transform [] carBits = mainCar.GetComponentsInChildren<Transform>();
	
		Material[] myMaterials = new Material[2];
	
		
		// Each kit renderer collected in Start gets two slots holding its own first material, so
		// [a, b] becomes [a, a].
		foreach(MeshRenderer meshRenderer in originalMeshRenderer)
		{
			myMaterials[0] = meshRenderer.materials[0];
			myMaterials[1] = meshRenderer.materials[0];
			meshRenderer.materials = myMaterials;
		}
	
		
		
		foreach(Transform t in carBits)
		{
			
			
			
			
			
			if(t.tag == "Changeable")
			{
				Transform[] finalChanges = t.GetComponentsInChildren<Transform>();
				
				
				foreach(Transform fc in finalChanges)
				{
					
					if(fc.tag == "Changeable")
					{
				
						MeshRenderer[] meshRenderers = fc.GetComponentsInChildren<MeshRenderer>();
		
						foreach(MeshRenderer mr in meshRenderers)
						{
					
					
					
							if(mr.material.name.Contains("Changeable"))
							{
						
								// The one two-slot array is refilled for each renderer, so in this
								// branch both slots hold currMaterial.
								myMaterials[0] = currMaterial;
								myMaterials[1] = myMaterials[0];
						
								mr.materials = myMaterials;
								
								
								
								
							}	
						}
						
					}		
				}	
			}
		}
	

			
		
		
		
		
	
		
	}
	
	
	
	/// <summary>
	/// Clears the shared custom-texture flag and marks the kit as added; the repaint itself happens
	/// in Wait, 0.1 seconds after this returns.
	/// </summary>
	public void SetFullBodyKit()
	{
		
		
		SetCarTexture.customTexture = false;
		
		Debug.Log( "SetFullBodyKit" );
		
		_fullbodykitadded = true;

		StartCoroutine(Wait());



	}
	
	
	
	/// <summary>
	/// Collapses each changeable renderer to two slots both holding its current first material: [a,
	/// b] becomes [a, a], and [a] becomes [a, a].
	/// </summary>
	public void SetTextureOriginal()
	{



		Debug.Log( "SetTextureOriginal" );
		
		SetCarTexture.customTexture = false;
		
		GameObject _car = GameObject.Find("Tordavik 208 Full");
		
		
		Transform [] carBits = _car.GetComponentsInChildren<Transform>();
		
		Material[] myMaterials = new Material[2];
		
		foreach(Transform carChild in carBits)
		{
			if(carChild.tag == "Changeable")
			{
				Transform [] finalChanges = carChild.GetComponentsInChildren<Transform>();
				
				foreach(Transform fc in finalChanges)
				{
					if(fc.tag == "Changeable")
					{
						MeshRenderer [] meshRenderers = fc.GetComponentsInChildren<MeshRenderer>();
						foreach(MeshRenderer mr in meshRenderers)
						{
							if(mr.material.name.Contains("Changeable"))
							{
						
								myMaterials[0] = mr.materials[0];
								myMaterials[1] = mr.materials[0];
						
								mr.materials = myMaterials;
							}
						}	
						
					}
				}	
			}
		}

	}
	
	/// <summary>
	/// Clears the custom-texture flag, hides SetCarTexture.ears, then puts the resource
	/// "Original-Changeable Material" into both slots of every changeable renderer.
	/// </summary>
	public void SetOriginal()
	{
		
		SetCarTexture.customTexture = false;
		
		SetCarTexture.ears.gameObject.SetActiveRecursively(false);
		
		Debug.Log( "SetOriginal" );
		
		GameObject _car = GameObject.Find("Tordavik 208 Full");
		
		Material originalMaterial = Resources.Load("Original-Changeable Material") as Material;
		
		Material[] myMaterials = new Material[2];
		
		
		Transform [] carBits = _car.GetComponentsInChildren<Transform>();
		
		
		
		
		foreach(Transform carChild in carBits)
		{
			if(carChild.tag == "Changeable")
			{
				Transform [] finalChanges = carChild.GetComponentsInChildren<Transform>();
				
				foreach(Transform fc in finalChanges)
				{
					if(fc.tag == "Changeable")
					{
						MeshRenderer [] meshRenderers = fc.GetComponentsInChildren<MeshRenderer>();
						foreach(MeshRenderer mr in meshRenderers)
						{
							if(mr.material.name.Contains("Changeable"))
							{
						
								myMaterials[0] = originalMaterial;
								myMaterials[1] = myMaterials[0];

								mr.materials = myMaterials;
							}
						}	
						
					}
				}
				
			}
		}
		
	}	
	
	/// <summary>
	/// Gives every changeable renderer the reference renderer's full material array, so those parts
	/// take on both its materials and its slot count.
	/// </summary>
	public void ClearParts()
	{
		
		
		Debug.Log("ClearParts");
		
		GameObject _newCar = GameObject.Find("Tordavik 208 Full");
		
		Material [] originalMaterials = GameObject.Find("Back Bumper/Trunk").GetComponent<MeshRenderer>().materials;


		Material[] myMaterials = new Material[2];
		
		// Iterate over the main mesh bits
		
		Transform [] meshesLevelOne = _newCar.GetComponentsInChildren<Transform>();
		
		
		
		
		
		foreach (Transform mo in meshesLevelOne)
		
		{
			
			
			
			
			
			if(mo.tag == "Changeable")
			
			{
				
				Transform[] meshesLevelTwo = mo.GetComponentsInChildren<Transform>();
				
				foreach(Transform mt in meshesLevelTwo)				
				{
					if(mt.tag == "Changeable")
					{
						MeshRenderer [] meshesLevelThree = mt.GetComponentsInChildren<MeshRenderer>();
						
						
						
						foreach(MeshRenderer m3 in meshesLevelThree)
						{
							if(m3.material.name.Contains("Changeable"))
							{
								
								
								//body part
								if (myMaterials[0] != null)
								{
									myMaterials[0].color = originalMaterials[0].color;
								}
								
								
								
								m3.materials = originalMaterials;
								
							}
						}
					}
				}
			}
		}	
	}
	/// <summary>
	/// The Button has been clicked.
	/// This is called from event code from the EasyTouch object attached to this buton.
	/// </summary>
	void OnClick()
	{
		
		
		// The swatch named "_Done" closes the colour panel by deactivating its parent and shows
		// the button grid again; every other swatch paints the car.
		if (gameObject.name == "_Done")
		{
			transform.parent.gameObject.SetActiveRecursively( false );
			buttonGrid.Enable(true	);
		}
		else
		{
			// Find the car mesh if we haven't already
			if (_car == null)
			{
				_car	= GameObject.FindGameObjectWithTag( "Car" );
			}
		
			if (_car == null)
			{
				DebugEx.Assert( false, "Dude, where's my car?" );
				return;
			}
		
			colourTintOriginal = Resources.Load("Standard_Default-Changeable Material") as Material;
		
			// Use the sprite colour to colour the car
			UISprite	spriteBackground	= UICamera.currentTouch.current.GetComponentInChildren<UISprite>();
			DebugEx.Assert( spriteBackground, "Children of the UIButton should have a UISlicedSprite background." );
			// The colour comes from the first UISprite under the touched object; ColourGridBuilder
			// gave each swatch sprite its palette colour with alpha forced to 1.
			Color	colourButton		= spriteBackground.color;
		
			if ( _car.renderer != null )
			{
				_car.renderer.sharedMaterial.color	= colourButton;
			}
			
			GameObject mainCar = GameObject.Find ("Tordavik 208 Full");
			
			Transform [] carBits = mainCar.GetComponentsInChildren<Transform>();
		
			
			foreach(Transform t in carBits)
			{
				
				
				
				
				
				// Unlike the reset methods, this walks a single tagged level: every renderer below
				// any tagged transform is tinted, whether or not its own transform is tagged.
				if(t.tag == "Changeable")
				{
					
					MeshRenderer[] meshRenderers = t.GetComponentsInChildren<MeshRenderer>();
				
					foreach(MeshRenderer mr in meshRenderers)
					{
						
						
						
						if(mr.material.name.Contains("Changeable"))
						{
						
							// The loaded material asset carries the chosen colour, which is then
							// copied into the renderer's materials below.
							colourTintOriginal.color = colourButton;
						
							// Slot 1 is tinted only when its name matches slot 0, so a different
							// second material keeps its colour; single-material renderers are
							// tinted directly.
							if(mr.materials.Length>1)
							{
								mr.materials[0].color = colourTintOriginal.color;
								
								if(mr.materials[0].name == mr.materials[1].name)
								{
									mr.materials[1].color = colourTintOriginal.color;
								}
							}
							else
							{
								mr.material.color = colourTintOriginal.color;
							}
						}
					}
				}
			}
		
		
		
		}
	}
	#endregion
}
