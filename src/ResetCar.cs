using UnityEngine;

public class ResetCar : MonoBehaviour {

	/// <summary>
	/// Clicked - reset the car to original, removing any spoilers etc
	/// </summary>
	void OnClick()
	{
		// The first CarBuilderController found is used. One must exist in the scene.
		CarBuilderController cbc		= ( CarBuilderController )FindObjectOfType( typeof( CarBuilderController ) );
		cbc.ResetCar();
	}
}
