// CarAssetManager: only referenced as a type by Garage's cachedCarAssetManager.
using UnityEngine;

public class CarAssetManager : MonoBehaviour
{
}
