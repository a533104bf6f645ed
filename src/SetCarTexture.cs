/*
 * Applies colours and materials to the car object named Tordavik 208 Full. Clicking a button takes
 * the button's mesh materials, tints them with the colour of each Changeable car material, and
 * assigns them to those meshes. The static LoadTexture overloads instead load a material from
 * Resources and pair it, as a second material slot, with each Changeable Material mesh, turning a
 * shared ears object on for fur materials. customTexture, set by LoadTexture, changes how later
 * clicks replace two-material meshes, and Start must run before LoadTexture because only Start
 * creates the ears object.
 */
using UnityEngine;

public class SetCarTexture : MonoBehaviour {

	public GameObject _car;
	[HideInInspector]public ButtonGridBuilder buttonGrid;
    public static bool customTexture;
    public static GameObject ears;

	public GameObject _fullbodykit;
	[HideInInspector]public MeshRenderer[] originalMeshRenderer;

	void Start(){
		// ears is static, so it is created once and reused by every instance; each Start still
		// re-parents it, re-positions it and hides it.
		if (ears == null){
			ears = Instantiate(Resources.Load("Ears")) as GameObject;
		}
		
		ears.transform.name = "Ears";
		ears.transform.parent = GameObject.Find("Tordavik 208 Full").transform;
		ears.transform.localPosition = new Vector3(0.33f, 1.52f, 0.4f);
		ears.transform.localScale = Vector3.one;
		ears.transform.localRotation = ears.transform.parent.localRotation;
		ears.gameObject.SetActiveRecursively(false);
		
	    _fullbodykit = GameObject.FindGameObjectWithTag("FullBodyKit");
	    if (_fullbodykit!=null)
		    originalMeshRenderer = _fullbodykit.GetComponentsInChildren<MeshRenderer>();
	}
	
	void OnClick() {
        if (_car == null)
        {
            _car = GameObject.FindGameObjectWithTag("Car");
        }
        
        if (_car == null)
        {
           DebugEx.Assert(false, "Dude, where's my car?"); 
           return;
        }
        
        MeshRenderer meshR = UICamera.currentTouch.current.GetComponentInChildren<MeshRenderer>();
        DebugEx.Assert(meshR, "Children of the UIButton should have a UISlicedSprite background.");
        
        Material[] matCopy = meshR.materials;
	    GameObject car = GameObject.Find("Tordavik 208 Full");
        Transform[] trans = car.GetComponentsInChildren<Transform>();
	    foreach(Transform tran in trans){
			if (tran.tag == "Changeable"){
				Transform[] transChild = tran.GetComponentsInChildren<Transform>();
				foreach (Transform tranChild in transChild){
					if (tranChild.tag == "Changeable"){						
						MeshRenderer[] meshRndr = tranChild.GetComponentsInChildren<MeshRenderer>();
						foreach (MeshRenderer mesh in meshRndr){
							if (mesh.material.name.Contains("Changeable")){
								// Each matching car mesh receives the button's materials tinted
								// with its own current colour, so the pattern changes while the
								// colour is kept.
								matCopy[0].color = mesh.material.color;
		    					if (matCopy.Length > 1)
			                        matCopy[1].color = mesh.material.color;
	                            mesh.material = matCopy[0];
                                if (mesh.materials.Length>1)
                                {
                                    // With two material slots, the whole array is replaced unless
                                    // the slot names differ and a custom texture is active.
                                    if (mesh.materials[0].name==mesh.materials[1].name)
                                        mesh.materials = matCopy;
                                    else if (customTexture)
                                    {
                                        mesh.materials[0] = matCopy[0];
                                    }
                                    else
                                        mesh.materials = matCopy;							
                                }
							
							}								
						}
					}
				}
			}
		}
	}
	
	public static void LoadTexture(string materialLocation){		
		customTexture = true;		
        // Converts an asset path to a Resources path, e.g. Assets/Resources/Cars/Red.mat becomes
        // Cars/Red, and backslashes become forward slashes.
        string materialResource = materialLocation.Replace("Assets/Resources/", string.Empty).Replace(".mat", string.Empty).Replace("\\", "/");

        Material material = Resources.Load(materialResource, typeof(Material)) as Material;

		DebugEx.Assert(material);
        LoadTexture(material);
        
        
        Resources.UnloadAsset(material);
    }
	
	public void UpdateOriginalFullbodyKit(){
		
	}
	
	public static void LoadTexture(Material material){
		if (material.name.Contains("Fur"))
			ears.gameObject.SetActiveRecursively(true);
		else
			ears.gameObject.SetActiveRecursively(false);
		
		

        GameObject car = GameObject.Find("Tordavik 208 Full");
        Material[] matCopy = new Material[2];
        
        Transform[] trans = car.GetComponentsInChildren<Transform>();
        foreach (Transform tran in trans)
        {
            if (tran.tag == "Changeable")
            {
                Transform[] transChild = tran.GetComponentsInChildren<Transform>();
                foreach (Transform tranChild in transChild){
						
                    // Here only children on the default layer 0 are considered, unlike the
                    // Changeable tag check used by OnClick.
                    if (tranChild.gameObject.layer==0)
                    {
                        MeshRenderer[] meshRndr = tranChild.GetComponentsInChildren<MeshRenderer>();
                        foreach (MeshRenderer mesh in meshRndr)
                        {
                            if (mesh.material.name.Contains("Changeable Material"))
                            {
                                // Slot 0 keeps the mesh's current Changeable material and slot 1
                                // receives the loaded one, so each match ends with exactly two
                                // materials.
                                matCopy[0] = mesh.material;
                                matCopy[1] = material;
                                mesh.materials = matCopy;
                            }
                        }
                    }
                }
            }
        }
	}
}
