// The car's number plates: while enabled, each shows the car's ratings score on its TextMesh.
using UnityEngine;

public class NumberPlate : MonoBehaviour
{
	void Update()
	{
		GetComponent<TextMesh>().text = RatingsController.Get.GetCurrentScoreString();
	}
}
