/*
 * Paints a car model: when enabled, every MeshRenderer beneath children tagged Changeable of the
 * scene object named Tordavik 208 Full gets the assigned material. The cached properties look
 * objects up by name on first access and keep the result, searching again whenever the stored
 * reference is null.
 */
using System;
using UnityEngine;

public class Garage : MonoBehaviour
{
    private CarAssetManager m_CarAssetManager;
	private GameObject mainCar;
	private GameObject m_BackBumper;
	public Material material;
	
    /// <summary>
    /// Master index of the models
    /// </summary>
    public Int32 m_BackBumperModelIndex = 1;
    public Int32 m_FrontBumperModelIndex = 1;
    public Int32 m_ExhaustModelIndex = 1;

    /// <summary>
    /// Master index of the models
    /// </summary>
    public Int32 m_BonnetModelIndex = 1;
    public Int32 m_RoofModelIndex = 1;
    public Int32 m_SpoilerModelIndex = 1;

    /// <summary>
    /// Master index of the models
    /// </summary>
    public Int32 m_WheelsModelIndex = 1;
    public Int32 m_ExtraModelIndex = 1;

    #region Cached Components

    /// <summary>
    /// Cached reference to the m_CarAssetManager component
    /// </summary>
    public CarAssetManager cachedCarAssetManager
    {
        get
		{
            // GameObject.Find returns only active objects, so the lookup repeats on later calls
            // until one is found.
            if (m_CarAssetManager == null)
			{
                m_CarAssetManager = GameObject.Find("Car").GetComponent<CarAssetManager>();
            }
            return m_CarAssetManager;
        }
    }
	
	public GameObject cachedMainCar
	{
		get
		{
			if (mainCar == null)
			{
				mainCar = GameObject.Find("Tordavik 208 Full");
			}
			return mainCar;
		}
	}
	
	public GameObject cachedBackBumper
	{
		get
		{
			if (m_BackBumper == null)
			{
				m_BackBumper = GameObject.Find("Back Bumper 1");
			}
			return m_BackBumper;
		}
	}
	

    #endregion
	
	void OnEnable()
	{
		// The object must exist and be active, otherwise go is null and GetComponentsInChildren
		// throws.
		GameObject go = GameObject.Find ("Tordavik 208 Full");
		
		Transform[] allChildren = go.GetComponentsInChildren<Transform>();
		foreach (Transform child in allChildren) {
			// The search includes go itself, and meshes under nested Changeable objects get the
			// material more than once.
			if(child.tag == "Changeable")
			{
				MeshRenderer[] allMesh = child.GetComponentsInChildren<MeshRenderer>();
				foreach (MeshRenderer mesh in allMesh) {
					mesh.material = this.material;
				}
			}
		}
		

	}
}
